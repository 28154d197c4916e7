using UnityEngine;

/// <summary>
/// Experience earned across games, kept in PlayerPrefs "xp".
/// </summary>
public static class XP
{
    public static int xpTurn = 1;
    public static int xpHQLevel = 10;
    public static int xpCompleteQuest = 20;
    public static int xpWinGame = 100;

    public static void Add(int amount)
    {
        PlayerPrefs.SetInt("xp", PlayerPrefs.GetInt("xp") + amount);
    }
}
