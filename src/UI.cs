using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The die-roll phase after an explore or a rest, ended by the panel's end turn button.
/// </summary>
public class UI : MonoBehaviour
{
    public static UI instance;

    public HQ hq;
    public GameObject dieRollPanel;
    public Text diceText;
    public List<string> dice = new List<string>();

    string[] dieTypes = new string[] { "Production", "Life", "Learning", "Combat", "Food" };

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Rolls one die per party member, each showing a random type.
    /// </summary>
    public void BeginDieRollPhase(bool exploreMode)
    {
        NotificationText.Show(exploreMode ? "Explore" : "Rest", Color.white);
        dice.Clear();
        for (int i = 0; i < GameProgress.partySize; i++)
        {
            dice.Add(dieTypes[Random.Range(0, dieTypes.Length)]);
        }
        diceText.text = string.Join(" ", dice);
        dieRollPanel.SetActive(true);
    }

    public void EndTurn()
    {
        dieRollPanel.SetActive(false);
        NotificationText.Hide();
        GameProgress.AdvanceTurn();
    }
}
