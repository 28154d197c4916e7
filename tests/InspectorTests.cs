/*
 * Drives the map's inspector through simulated clicks and button presses. It checks which cards,
 * loot icons and buttons appear for a location and where the cards are placed. It also checks what
 * Explore, Rest and End Turn do to the pin, dice and banner, and how PathFinder counts moves. Each
 * test starts from the new game that SceneTest builds, with Start as the pin's location.
 * PlayerLoop.RunUntilIdle lets queued frame work finish before each group of asserts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InspectorTests : SceneTest
{
    [Fact]
    public void ClickShowsCardsLootAndButtonsOnlyWithinMovementAndRestOnlyWithoutThreat()
    {
        // Start's first neighbour is one move away. Its name and threat chance are fixed so the
        // inspector shows known content, and with ThreatEnabled off, Rest is expected beside
        // Explore.
        Location near = Start.neighbors[0];
        near.LocationText = "Hospital";
        near.baseThreatChance = 40;
        near.ThreatEnabled = false;
        PlayerLoop.Click(near.gameObject);
        PlayerLoop.RunUntilIdle();
        Assert.True(scene.canvas.activeSelf);
        Assert.Equal(2, scene.cardParent.GetComponentsInChildren<SearchCard>().Length);
        Assert.Equal(new[] { "Icon_Threat", "Icon_Character", "Icon_Item" }, scene.lootIconParent.GetComponentsInChildren<Image>().Select(i => i.sprite.name));
        Assert.True(scene.exploreButton.gameObject.activeSelf);
        Assert.True(scene.restButton.gameObject.activeSelf);

        // At(2) is the first location two moves from the pin, and Explore still shows for it at
        // the start of the game.
        PlayerLoop.Click(At(2).gameObject);
        Assert.True(scene.exploreButton.gameObject.activeSelf);
        // Closing must empty both the card parent and the loot icon parent, so the next click does
        // not add children to old ones.
        scene.closeButton.onClick();
        PlayerLoop.RunUntilIdle();
        Assert.Empty(scene.cardParent.GetComponentsInChildren<Card>());
        Assert.Empty(scene.lootIconParent.GetComponentsInChildren<Image>());

        // Once threats are on, the same neighbour offers Explore but no longer Rest.
        near.ThreatEnabled = true;
        PlayerLoop.Click(near.gameObject);
        Assert.True(scene.exploreButton.gameObject.activeSelf);
        Assert.False(scene.restButton.gameObject.activeSelf);
        scene.closeButton.onClick();

        // The same two-move location that showed Explore earlier now shows neither button.
        PlayerLoop.Click(At(2).gameObject);
        Assert.False(scene.exploreButton.gameObject.activeSelf);
        Assert.False(scene.restButton.gameObject.activeSelf);
    }

    [Fact]
    public void CardsAreLaidOutInColumns()
    {
        Location l = Start;
        l.threats.Add(new Threat());
        l.threats.Add(new Threat());
        l.crises.Add(new Crisis());
        l.hardships.Add(new Hardship());
        // Clearing the objectives leaves only Dig, so exactly one ObjectiveCard exists for the
        // text check.
        l.objectives.Clear();
        l.objectives.Add(new Objective { name = "Dig" });
        PlayerLoop.Click(l.gameObject);
        PlayerLoop.RunUntilIdle();
        Vector3[] positions = scene.cardParent.GetComponentsInChildren<Card>().Select(c => c.transform.localPosition).ToArray();
        // Seven cards sit in six columns 270 apart and centred on x = 0, from -675 to 675. The
        // fourth card shares the third column, 60 lower at y = -400.
        Assert.Equal(new[]
        {
            new Vector3(-675, -340, 0), new Vector3(-405, -340, 0),
            new Vector3(-135, -340, 0), new Vector3(-135, -400, 0),
            new Vector3(135, -340, 0), new Vector3(405, -340, 0), new Vector3(675, -340, 0),
        }, positions);
        // An objective card's text is its name followed by ": ".
        Assert.Equal("Dig: ", scene.cardParent.GetComponentInChildren<ObjectiveCard>().GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void ExploreMovesThePinOnceATurnAndRollsTheDice()
    {
        Location first = Start;
        Location target = Start.neighbors[0];
        PlayerLoop.Click(target.gameObject);
        scene.exploreButton.onClick();
        PlayerLoop.RunUntilIdle();
        Assert.Same(target, LocationMouseEvents.currentLocation);
        Assert.All(target.neighbors, n => Assert.True(n.locationMarker.activeSelf));
        Assert.True(scene.dieRollPanel.activeSelf);
        Assert.Equal(3, UI.instance.dice.Count);
        Assert.Equal("Explore", scene.banner.text);

        // A second Explore in the same turn, back toward the first location, must leave the pin
        // where it is.
        PlayerLoop.Click(first.gameObject);
        scene.exploreButton.onClick();
        PlayerLoop.RunUntilIdle();
        Assert.Same(target, LocationMouseEvents.currentLocation);
    }

    [Fact]
    public void EndTurnAdvancesTheDayAndAllowsARest()
    {
        // Start follows the pin, so the first location is saved before exploring moves away from
        // it.
        Location first = Start;
        PlayerLoop.Click(Start.neighbors[0].gameObject);
        scene.exploreButton.onClick();
        PlayerLoop.RunUntilIdle();
        // Ending the turn moves seasonProgress from 1 to 2, closes the dice panel and fades the
        // banner to alpha 0.
        scene.endTurnButton.onClick();
        PlayerLoop.RunUntilIdle();
        Assert.Equal(2, GameProgress.seasonProgress);
        Assert.False(scene.dieRollPanel.activeSelf);
        Assert.Equal(0, scene.banner.color.a);

        // In the new turn, Rest on the first location moves the pin back there.
        PlayerLoop.Click(first.gameObject);
        scene.restButton.onClick();
        PlayerLoop.RunUntilIdle();
        Assert.Same(first, LocationMouseEvents.currentLocation);
        Assert.Equal("Rest", scene.banner.text);
    }

    [Fact]
    public void PathFinderFindsShortestPathsAndNothingForUnlinkedLocations()
    {
        // The path includes both ends, so a two-move path has three entries, and its middle one is
        // a neighbour of Start.
        PathFinder path = new PathFinder(Start, At(2));
        Assert.True(path.pathFound);
        Assert.Equal(3, path.path.Count);
        Assert.Same(Start, path.path[0]);
        Assert.Same(At(2), path.path[2]);
        Assert.Contains(path.path[1], Start.neighbors);

        PathFinder same = new PathFinder(Start, Start);
        Assert.Equal(0, same.GetPathMoveCount());

        // A new Location has no links, so no path exists, and the move count it reports is larger
        // than the movement allowance.
        PathFinder none = new PathFinder(Start, new GameObject().AddComponent<Location>());
        Assert.False(none.pathFound);
        Assert.True(none.GetPathMoveCount() > GameProgress.movement);
    }
}
