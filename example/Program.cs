/*
 * Drives the built scene from the console: it builds the scene, continuing a save when asked, runs
 * frames and prints the screen, then reads one command per line. Each handled command becomes a
 * button press, a location click or a key press through PlayerLoop, after which frames run again
 * and the screen is reprinted. The loop ends on quit, at the end of input, or once a scene has
 * been loaded.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start program: does the Unity player's part. It builds the scene, runs frames, turns typed
/// commands into clicks and key presses, and prints what the screen would show.
/// </summary>
public static class Program
{
    const string Help = "Commands: click <id>, explore, rest, close, end, F5, F9, continue, menu, quit";

    public static void Main(string[] args)
    {
        GameScene s = GameScene.Build(args.Contains("continue"));
        PlayerLoop.RunUntilIdle();
        Console.WriteLine(Screen(s));
        Console.WriteLine(Help);
        string line;
        // loadedScene is checked before reading, so once the main menu button loads a scene no
        // further line is read.
        while (SceneManager.loadedScene == null && (line = Console.ReadLine()) != null)
        {
            // Split drops empty entries, so a blank line gives no words and FirstOrDefault yields
            // null, which is skipped without running frames.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case null:
                    continue;
                case "quit":
                    return;
                case "click":
                    // The words.Length check sits in the predicate, so a bare click matches
                    // nothing, while click 3 matches the location whose saveID prints as 3. A
                    // failed match still runs frames and prints the screen.
                    Location target = MapGenerator.locations.Find(l => words.Length > 1 && l.saveID.ToString() == words[1]);
                    if (target == null)
                        Console.WriteLine("No location " + string.Join(" ", words.Skip(1)));
                    else
                        PlayerLoop.Click(target.gameObject);
                    break;
                case "explore": Press(s.exploreButton); break;
                case "rest": Press(s.restButton); break;
                case "close": Press(s.closeButton); break;
                case "end": Press(s.endTurnButton); break;
                case "continue": Press(s.continueButton); break;
                case "menu": Press(s.mainMenuButton); break;
                case "F5": PlayerLoop.Press(KeyCode.F5); break;
                case "F9": PlayerLoop.Press(KeyCode.F9); break;
                // Commands are matched case-sensitively; an unknown one prints the help and skips
                // the frame run.
                default:
                    Console.WriteLine(Help);
                    continue;
            }
            PlayerLoop.RunUntilIdle();
            Console.WriteLine(Screen(s));
        }
    }

    /// <summary>
    /// Only a button active in the whole hierarchy is pressed, so a button whose panel or wing is
    /// hidden is refused.
    /// </summary>
    static void Press(Button button)
    {
        if (button.gameObject.activeInHierarchy)
            button.onClick();
        else
            Console.WriteLine("That button is not on the screen.");
    }

    /// <summary>
    /// What the screen shows: progress, the map, and whichever panel, dice, banner or notification is up.
    /// </summary>
    public static string Screen(GameScene s)
    {
        var text = new System.Text.StringBuilder();
        string quest2 = GameProgress.currentQuestLine2 == null ? "" : ", line 2: " + GameProgress.currentQuestLine2.name;
        text.AppendLine($"== Turn {GameProgress.currentTurn} | {GameProgress.seasonName} day {GameProgress.seasonProgress} of {GameProgress.currentSeasonLength} | food {GameProgress.food} | HQ level {GameProgress.HQLevel}, population {GameProgress.currentPopulation}/{GameProgress.maxPopulation} | failed crises {GameProgress.failedCrises} | map texture {MapTexture.instance.GetComponent<MeshRenderer>().material.mainTexture?.name}");
        text.AppendLine($"Quest line 1: {GameProgress.currentQuestLine1?.name}{quest2}");
        text.AppendLine($"Pin on {Describe(LocationMouseEvents.currentLocation)}; HQ on {Describe(HQ.instance.location)}");
        text.AppendLine($"Map: {MapGenerator.locations.Count} locations, {UnityEngine.Object.FindObjectsOfType(typeof(ConnectionLine)).Length} lines (* marker shown, P pin, H HQ)");
        // Each row has three flag columns, for marker, pin and HQ, then the id and type padded to
        // 16 characters; a shown marker with the pin and no HQ gives *P and a blank.
        foreach (Location l in MapGenerator.locations.OrderBy(l => l.saveID))
        {
            string flags = (l.locationMarker.activeSelf ? "*" : " ") + (l == LocationMouseEvents.currentLocation ? "P" : " ") + (l == HQ.instance.location ? "H" : " ");
            string objectives = string.Concat(l.objectives.Select(o => $" | objective {o.name} ({o.quest.name})"));
            text.AppendLine($"  {flags} {Describe(l),-16} threats {l.threats.Count} | neighbours {string.Join(" ", l.neighbors.Select(n => n.saveID).OrderBy(i => i))}{objectives}");
        }
        if (s.canvas.activeSelf)
        {
            // Objective cards print their text, which holds the name and inputs; other cards print
            // their type name.
            string cards = string.Join(", ", s.cardParent.GetComponentsInChildren<Card>().Select(c => c is ObjectiveCard ? c.GetComponentInChildren<Text>().text : c.GetType().Name));
            string loot = string.Join(", ", s.lootIconParent.GetComponentsInChildren<Image>().Select(i => i.sprite?.name));
            string buttons = string.Join(" ", new[] { s.exploreButton, s.restButton, s.closeButton }.Where(b => b.gameObject.activeInHierarchy).Select(b => b.name));
            // The only TextMeshProUGUI built under the inspector is locationText, so this reads
            // the location's text.
            text.AppendLine($"Inspector: {s.inspector.GetComponentInChildren<TMPro.TextMeshProUGUI>().text} | cards: {cards} | loot: {loot} | buttons: {buttons}");
        }
        if (s.dieRollPanel.activeSelf)
            text.AppendLine($"Dice: {s.diceText.text} | button: {s.endTurnButton.name}");
        if (s.banner.color.a > 0)
            text.AppendLine("Banner: " + s.banner.text);
        // The notification buttons are children of the panel, so activeSelf is enough once the
        // panel shows.
        if (s.notificationPanel.activeSelf)
            text.AppendLine($"Notification: {s.notificationText.text} | buttons: {string.Join(" ", new[] { s.continueButton, s.mainMenuButton }.Where(b => b.gameObject.activeSelf).Select(b => b.name))}");
        if (SceneManager.loadedScene != null)
            text.AppendLine("Scene loaded: " + SceneManager.loadedScene);
        return text.ToString();
    }

    /// <summary>
    /// A null location prints as nothing; otherwise it prints the saveID and type, such as 0
    /// Apartment.
    /// </summary>
    static string Describe(Location l)
    {
        return l == null ? "nothing" : l.saveID + " " + l.locationText;
    }
}
