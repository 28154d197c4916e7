/*
 * Randomly builds a modifier from JSON text assets under Resources/Items. Init chooses the path by
 * type. Skill goes to GenerateSkill, which rolls an output that either switches to another item
 * type and calls Generate, or sets up a Reroll action with weighted inputs. Every other type goes
 * straight to Generate, which rolls outputs, matching inputs and a countdown. Both paths read the
 * Rest and Explore tags from the loaded JSON. The lists are only appended to, so a second Init
 * would add to earlier results.
 */
using System.Collections.Generic;
using UnityEngine;

public class Modifier
{
    public string name { get; set; }
    public string type { get; set; }
    public string action { get; set; }                
    
    public List<string> inputs { get; set; }
    public List<string> outputs { get; set; }
    /// <summary>
    /// Parallel to inputs: each Use value is added alongside its input.
    /// </summary>
    public List<string> inputUse { get; set; }

    public bool tagExplore { get; set; }
    public bool tagRest { get; set; }

    public int countdown { get; set; }

    public Modifier()
    {
        inputs = new List<string>();
        outputs = new List<string>();
        inputUse = new List<string>();
    }

    public void Init(string modifierType)
    {
        type = modifierType;

        switch (type)
        {
            case "Skill":
                GenerateSkill();
                break;
            default:
                Generate();
                break;
        }
    }

    /// <summary>
    /// Leaves both tags unchanged when the node has no Tags entry.
    /// </summary>
    public void GetTagsFromJSON(SimpleJSON.JSONNode node)
    {
        if (node["Tags"] != null)
        {
            tagRest = node["Tags"]["Rest"].AsBool;
            tagExplore = node["Tags"]["Explore"].AsBool;
        }
    }

    public void GenerateSkill()
    {
        // When reached through Init, type is still Skill here, so this loads the Skill definition.
        TextAsset iJson = Resources.Load("Items/" + type) as TextAsset;
        SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(iJson.text);
        GetTagsFromJSON(node);

        // One entry of Output is chosen through RandomJSON.RandomNode, and its Type selects the
        // branch below.
        SimpleJSON.JSONNode output = RandomJSON.RandomNode(node["Output"]);

        if (output["Type"].Value == "RandomItem")
        {
            Randomizer<string> r = new Randomizer<string>();
            // Builds a chance table from the Types array, then replaces type with the drawn item
            // type and generates that item. Tags from the Skill file remain unless the new file
            // has its own Tags.
            for (int i = 0; i < output["Types"].Count; i++)
            {
                var o = output["Types"][i].AsObject;
                r.Add(o["Type"], o["Chance"].AsInt);
            }
            type = r.Result();
            Generate();
        }
        else if (output["Type"].Value == "Reroll")
        {
            action = "Reroll";            
            outputs.Add("Reroll");

            // With UseAllInputs, every Input entry adds one input and its Use; otherwise one Input
            // entry is chosen and adds exactly one.
            if (output["UseAllInputs"].AsBool)
            {
                for (int i = 0; i < output["Input"].Count; i++)
                {                    
                    Randomizer<string> r = new Randomizer<string>();
                    SimpleJSON.JSONNode types = output["Input"][i]["Types"];
                    for (int y = 0; y < types.Count; y++)
                    {
                        var o = types[y].AsObject;
                        r.Add(o["Type"], o["Chance"].AsInt);                        
                    }
                    inputs.Add(r.Result());
                    inputUse.Add(output["Input"][i]["Use"]);
                }
            }
            else
            {
                SimpleJSON.JSONNode node2 = RandomJSON.RandomNode(output["Input"]);

                Randomizer<string> r = new Randomizer<string>();
                for (int y = 0; y < node2["Types"].Count; y++)
                {
                    var o = node2["Types"][y].AsObject;
                    r.Add(o["Type"], o["Chance"].AsInt);
                }
                inputs.Add(r.Result());
                inputUse.Add(node2["Use"]);
            }
        }
    }

    public void Generate()
    {
        name = RandomJSON.RandomItem(type);

        TextAsset iJson = Resources.Load("Items/" + type) as TextAsset;
        SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(iJson.text);
        GetTagsFromJSON(node);
        SimpleJSON.JSONNode output = RandomJSON.RandomNode(node["Output"]);

        // Amount sets how many outputs and inputs are rolled. Keys are numbered from 1, so Amount
        // 2 reads Types1 and Types2 from the output and picks an entry from Input2.
        int amount = output["Amount"].AsInt;
        for (int i = 1; i <= amount; i++)
        {
            string n = "Types" + i.ToString();
            Randomizer<string> r = new Randomizer<string>();
            // Each output is one of four categories, with that Types entry's per-category numbers
            // passed as their chances.
            r.Add("Combat",     output[n]["Combat"].AsInt);
            r.Add("Production", output[n]["Production"].AsInt);
            r.Add("Life",       output[n]["Life"].AsInt);
            r.Add("Learning",   output[n]["Learning"].AsInt);
            outputs.Add(r.Result());
        }

        SimpleJSON.JSONNode node2 = RandomJSON.RandomNode(node["Input" + amount.ToString()]);            
        for (int i = 1; i <= amount; i++)
        {
            string n = "Types" + i.ToString();
            Randomizer<string> r = new Randomizer<string>();
            r.Add("Combat", node2[n]["Combat"].AsInt);
            r.Add("Production", node2[n]["Production"].AsInt);
            r.Add("Life", node2[n]["Life"].AsInt);
            r.Add("Learning", node2[n]["Learning"].AsInt);
            inputs.Add(r.Result());
            // Every input from the chosen entry gets the same Use value.
            inputUse.Add(node2["Use"].Value);
        }

        // outputs.Count equals Amount on a fresh Modifier. A single output draws a countdown of 1,
        // 2 or 3; more outputs draw 2, 3 or 4. In both sets the middle value is added with 4
        // against 2 for each end.
        if (outputs.Count == 1)
        {
            Randomizer<int> rint = new Randomizer<int>();
            rint.Add(1, 2);
            rint.Add(2, 4);
            rint.Add(3, 2);
            countdown = rint.Result();
        }
        else
        {
            Randomizer<int> rint = new Randomizer<int>();
            rint.Add(2, 2);
            rint.Add(3, 4);
            rint.Add(4, 2);
            countdown = rint.Result();
        }
    }
}
