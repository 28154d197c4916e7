using UnityEngine;
using SimpleJSON;

/// <summary>
/// One quest of a quest line, read from "Quests/Line_&lt;line&gt;_Quests". Its objectives are kept by
/// the locations they are placed on, not here, so a save does not loop.
/// </summary>
public class Quest
{
    public int line { get; set; }
    public int number { get; set; }
    public string name { get; set; }

    /// <summary>
    /// Places each objective on a location its "Moves" away from the HQ.
    /// </summary>
    public void Init(int questLine, int questNumber)
    {
        line = questLine;
        number = questNumber;
        TextAsset textAsset = Resources.Load("Quests/Line_" + line + "_Quests") as TextAsset;
        JSONNode quest = JSON.Parse(textAsset.text)["Quests"][number];
        name = quest["Name"];
        JSONNode objectives = quest["Objectives"];
        for (int i = 0; i < objectives.Count; i++)
        {
            JSONNode node = objectives[i];
            Objective objective = new Objective();
            objective.name = node["Name"];
            for (int k = 0; k < node["Inputs"].Count; k++)
            {
                objective.inputs.Add(node["Inputs"][k]["Type"]);
                objective.inputUse.Add(node["Inputs"][k]["Use"]);
            }
            objective.countdown = node["Countdown"].AsInt;
            objective.moves = node["Moves"].AsInt;
            objective.tagExplore = node["Tags"]["Explore"].AsBool;
            objective.tagRest = node["Tags"]["Rest"].AsBool;
            objective.Init(this);
            MapGenerator.GetRandomLocation(HQ.instance.location, objective.moves).objectives.Add(objective);
        }
    }
}
