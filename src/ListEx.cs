using System.Collections.Generic;
using UnityEngine;

public static class ListEx
{
    /// <summary>
    /// A random element, or the default (null) when the list is empty.
    /// </summary>
    public static T SelectRandom<T>(this List<T> list)
    {
        if (list.Count == 0)
        {
            return default(T);
        }
        return list[Random.Range(0, list.Count)];
    }
}
