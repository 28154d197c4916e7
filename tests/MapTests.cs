/*
 * Checks the map a new game generates. It has twelve locations, all reachable from the start, with
 * links that run both ways and one ConnectionLine per link. The HQ stands on an Apartment and two
 * objectives are placed. Separately, it tests the Chance roll and Location.AddNeighbor on bare
 * objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : SceneTest
{
    [Fact]
    public void NewGameBuildsAConnectedMapWithTheHQOnAnApartment()
    {
        Assert.Equal(12, MapGenerator.locations.Count);
        Assert.All(MapGenerator.locations, l => Assert.True(new PathFinder(Start, l).pathFound));
        Assert.All(MapGenerator.locations, l => Assert.All(l.neighbors, n => Assert.Contains(l, n.neighbors)));
        // Each line is keyed by its two end names in sorted order, so A|B and B|A give the same
        // key.
        var lines = Object.FindObjectsOfType(typeof(ConnectionLine)).Cast<ConnectionLine>().Select(c => string.Join("|", new[] { c.start.ToString(), c.end.ToString() }.OrderBy(n => n))).ToList();
        // Each link appears in both locations' neighbour lists, so half the sum of all neighbour
        // counts is the number of links. For example, three mutual links give a sum of 6 and a
        // count of 3.
        Assert.Equal(MapGenerator.locations.Sum(l => l.neighbors.Count) / 2, lines.Distinct().Count());
        Assert.Equal(lines.Count, lines.Distinct().Count());

        Assert.Equal("Apartment", Start.locationText);
        Assert.Same(Start, HQ.instance.location);
        Assert.All(Start.neighbors, n => Assert.Empty(n.threats));
        Assert.All(Start.neighbors, n => Assert.True(n.locationMarker.activeSelf));
        var objectives = MapGenerator.locations.SelectMany(l => l.objectives.Select(o => (l, o))).ToList();
        Assert.Equal(2, objectives.Count);
        // Each objective's moves value must equal the path length from the start to its location.
        Assert.All(objectives, p => Assert.Equal(p.o.moves, new PathFinder(Start, p.l).GetPathMoveCount()));
    }

    [Fact]
    public void ChanceZeroNeverPassesAndAddNeighborRefusesItselfAndDuplicates()
    {
        Assert.DoesNotContain(true, Enumerable.Range(0, 1000).Select(i => Chance.Check(0)));
        Assert.DoesNotContain(false, Enumerable.Range(0, 100).Select(i => Chance.Check(100)));

        Location a = new GameObject().AddComponent<Location>();
        Location b = new GameObject().AddComponent<Location>();
        Assert.False(a.AddNeighbor(a, false));
        Assert.True(a.AddNeighbor(b, false));
        // b.AddNeighbor(a) returns false because a.AddNeighbor(b) already linked both sides. a
        // still has a single neighbour.
        Assert.False(b.AddNeighbor(a, true));
        Assert.True(b.IsNeighbor(a));
        Assert.Single(a.neighbors);
    }
}
