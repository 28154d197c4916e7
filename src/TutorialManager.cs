using System.Collections.Generic;

public static class TutorialManager
{
    static List<string> shownTutorials = new List<string>();

    /// <summary>
    /// Opens the tutorial's notification the first time it is asked for, while tutorials are on.
    /// </summary>
    public static void ShowTutorial(string tutorialName)
    {
        if (!GameProgress.tutorialEnabled || shownTutorials.Contains(tutorialName))
        {
            return;
        }
        shownTutorials.Add(tutorialName);
        Notifications.OpenNotification(tutorialName);
    }
}
