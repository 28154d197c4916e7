using UnityEngine;

public static class VectorEx
{
    /// <summary>
    /// The point amount units from from towards to.
    /// </summary>
    public static Vector3 Shorten(Vector3 from, Vector3 to, float amount)
    {
        return from + (to - from).normalized * amount;
    }
}
