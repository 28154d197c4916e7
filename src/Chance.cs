using UnityEngine;

public static class Chance
{
    /// <summary>
    /// True with the given percent chance, so 0 never passes and 100 always does.
    /// </summary>
    public static bool Check(float percent)
    {
        return Random.Range(0f, 100f) < percent;
    }
}
