using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws one of the added items with a chance of its weight over the sum of weights; an item of
/// weight 0 is never drawn.
/// </summary>
public class Randomizer<T>
{
    List<T> items = new List<T>();
    List<int> weights = new List<int>();
    int totalWeight = 0;

    public void Add(T item, int weight)
    {
        items.Add(item);
        weights.Add(weight);
        totalWeight += weight;
    }

    public T Result()
    {
        int roll = Random.Range(0, totalWeight);
        for (int i = 0; i < items.Count; i++)
        {
            if (roll < weights[i])
            {
                return items[i];
            }
            roll -= weights[i];
        }
        return default(T);
    }
}
