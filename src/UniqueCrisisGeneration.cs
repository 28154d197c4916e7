using System.Collections.Generic;

public static class UniqueCrisisGeneration
{
    /// <summary>
    /// Names of the unique crises already drawn this game.
    /// </summary>
    public static List<string> usedCrises = new List<string>();
}
