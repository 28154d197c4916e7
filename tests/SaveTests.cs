/*
 * Saves games and loads them back, comparing the map as the start program prints it before and
 * after. It covers the automatic save made when a turn advances, the F5 quick save with the F9
 * quick load, and LoadInfo with and without a save.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveTests : SceneTest
{
    [Fact]
    public void ContinueLoadsTheAutomaticSaveOfTheLastTurn()
    {
        GameProgress.AddPopulationToHQ(15);
        GameProgress.AddPopulationToHQ(25);
        HQ.instance.supplyFood = 4;
        UniqueCrisisGeneration.usedCrises = new List<string> { "Flood" };
        Location crisis = Start.neighbors[0];
        crisis.crises.Add(new Crisis());
        GameProgress.AdvanceTurn();
        string saved = MapScreen(scene);

        // Resetting GameProgress and the used crises before Build(true) means every restored value
        // must come from the save, not from what was left in memory.
        GameProgress.Init();
        UniqueCrisisGeneration.usedCrises = new List<string>();
        scene = GameScene.Build(true);
        PlayerLoop.RunUntilIdle();
        Assert.Equal(saved, MapScreen(scene));
        Assert.Equal(2, GameProgress.currentTurn);
        Assert.Equal(4, HQ.instance.supplyFood);
        Assert.True(HQ.instance.models[2].activeSelf);
        Assert.Equal(new[] { "Flood" }, UniqueCrisisGeneration.usedCrises);
        // The rebuilt map has new Location objects, so the crisis location is found again by its
        // saveID.
        Assert.Single(MapGenerator.locations.Find(l => l.saveID == crisis.saveID).crises);
    }

    [Fact]
    public void QuickLoadRestoresTheQuickSave()
    {
        PlayerLoop.Press(KeyCode.F5);
        PlayerLoop.RunUntilIdle();
        string saved = MapScreen(scene);
        PlayerLoop.Click(Start.neighbors[0].gameObject);
        scene.exploreButton.onClick();
        PlayerLoop.RunUntilIdle();
        scene.endTurnButton.onClick();
        // Advancing a quest after the turn changes the map further, and the quick load must undo
        // that too.
        GameProgress.AdvanceQuest(1);
        Assert.NotEqual(saved, MapScreen(scene));

        PlayerLoop.Press(KeyCode.F9);
        PlayerLoop.RunUntilIdle();
        Assert.Equal(saved, MapScreen(scene));
    }

    [Fact]
    public void QuickLoadWithoutAQuickSaveKeepsTheMap()
    {
        string before = MapScreen(scene);
        PlayerLoop.Press(KeyCode.F9);
        PlayerLoop.RunUntilIdle();
        Assert.Equal(before, MapScreen(scene));
    }

    [Fact]
    public void LoadInfoIsNullWithoutASave()
    {
        Assert.Null(scene.saveManager.LoadInfo());
        GameProgress.AdvanceTurn();
        Assert.Equal(2, scene.saveManager.LoadInfo().sgp.currentTurn);
        SaveManager.DeleteSaveGame();
        Assert.Null(scene.saveManager.LoadInfo());
    }
}
