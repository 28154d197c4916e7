using UnityEngine.UI;

public class ObjectiveCard : Card
{
    public Objective objective;

    /// <summary>
    /// Shows the objective's name and inputs on the card's text.
    /// </summary>
    public void Init(Objective item)
    {
        objective = item;
        GetComponentInChildren<Text>().text = item.name + ": " + string.Join(", ", item.inputs);
    }
}
