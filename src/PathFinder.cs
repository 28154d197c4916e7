using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Breadth-first search over neighbours; path runs from start to end, both included.
/// </summary>
public class PathFinder
{
    public List<Location> path = new List<Location>();
    public bool pathFound = false;

    public PathFinder(Location start, Location end)
    {
        var previous = new Dictionary<Location, Location>();
        var toCheck = new Queue<Location>();
        previous.Add(start, null);
        toCheck.Enqueue(start);
        while (toCheck.Count > 0)
        {
            Location l = toCheck.Dequeue();
            if (l == end)
            {
                pathFound = true;
                break;
            }
            foreach (Location n in l.GetNeighbors())
            {
                if (!previous.ContainsKey(n))
                {
                    previous.Add(n, l);
                    toCheck.Enqueue(n);
                }
            }
        }
        if (pathFound)
        {
            for (Location l = end; l != null; l = previous[l])
            {
                path.Insert(0, l);
            }
        }
    }

    /// <summary>
    /// Moves from start to end; a target that cannot be reached is never within movement.
    /// </summary>
    public int GetPathMoveCount()
    {
        return pathFound ? path.Count - 1 : int.MaxValue;
    }
}
