/*
 * Follows the game's progress rules through GameProgress: turns and seasons, HQ population levels,
 * quest lines and the crisis counter. Each is run until the victory or loss scene loads. Saving is
 * checked through save.xml in the test's own folder. SceneManager.loadedScene stays null until an
 * ending is reached.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ProgressTests : SceneTest
{
    static string SavePath => Application.persistentDataPath + "/save.xml";

    /// <summary>
    /// Sets the day to the season's last one and advances once, so the next season begins on day 1.
    /// </summary>
    static void EndOfSeason()
    {
        GameProgress.seasonProgress = GameProgress.currentSeasonLength;
        GameProgress.AdvanceTurn();
        PlayerLoop.RunUntilIdle();
    }

    [Fact]
    public void TurnsGoRoundTheSeasonsUntilTheLastDayOfWinterWins()
    {
        GameProgress.AdvanceTurn();
        Assert.Equal(2, GameProgress.seasonProgress);
        Assert.True(File.Exists(SavePath));

        EndOfSeason();
        Assert.Equal("Summer", GameProgress.seasonName);
        Assert.Equal(1, GameProgress.seasonProgress);
        // Summer lasts 60 days, and each location's threat chance becomes 0.9 of its base, so a
        // base of 40 gives 36.
        Assert.Equal(60, GameProgress.currentSeasonLength);
        Assert.Equal("Map_Summer", MapTexture.instance.GetComponent<MeshRenderer>().material.mainTexture.name);
        Assert.All(MapGenerator.locations, l => Assert.Equal(l.baseThreatChance * 0.9f, l.threatChance));
        Assert.StartsWith("Summer has come", scene.notificationText.text);
        Assert.True(scene.mainMenuButton.gameObject.activeSelf);
        // Right after the change to summer no save file exists, yet one exists after the change to
        // autumn.
        Assert.False(File.Exists(SavePath));
        // Day 30 is the middle of the 60-day summer, where GetSeasonRotation gives 0.
        GameProgress.seasonProgress = 30;
        Assert.Equal(0, GameProgress.GetSeasonRotation());

        EndOfSeason();
        Assert.StartsWith("Autumn has come", scene.notificationText.text);
        Assert.True(File.Exists(SavePath));
        EndOfSeason();
        Assert.StartsWith("Winter has come", scene.notificationText.text);
        Assert.Equal("Map_Winter", MapTexture.instance.GetComponent<MeshRenderer>().material.mainTexture.name);
        Assert.Null(SceneManager.loadedScene);

        // Ending winter, the last season, loads the survival victory scene.
        EndOfSeason();
        Assert.Equal("VictorySurvival_scene", SceneManager.loadedScene);
    }

    [Fact]
    public void PopulationLevelsUpTheHQUntilTheLastLevelWins()
    {
        int xp = PlayerPrefs.GetInt("xp");
        // Adding 20 raises the HQ to level 1 with 5 population left and populationPercentage 20.
        // It switches the shown model to the level 1 one and adds XP.xpHQLevel to the stored xp.
        GameProgress.AddPopulationToHQ(20);
        PlayerLoop.RunUntilIdle();
        Assert.Equal(1, GameProgress.HQLevel);
        Assert.Equal(5, GameProgress.currentPopulation);
        Assert.Equal(20f, GameProgress.populationPercentage);
        Assert.True(HQ.instance.models[1].activeSelf);
        Assert.False(HQ.instance.models[0].activeSelf);
        Assert.Equal(xp + XP.xpHQLevel, PlayerPrefs.GetInt("xp"));

        // Removing more than the HQ holds leaves the population at 0, not below.
        GameProgress.RemovePopulationFromHQ(100);
        Assert.Equal(0, GameProgress.currentPopulation);

        // Three large additions stay short of a win. The fourth reaches level 5, which loads the
        // population victory scene.
        for (int i = 0; i < 3; i++)
            GameProgress.AddPopulationToHQ(1000);
        Assert.Null(SceneManager.loadedScene);
        GameProgress.AddPopulationToHQ(1000);
        Assert.Equal(5, GameProgress.HQLevel);
        Assert.Equal("VictoryPopulation_scene", SceneManager.loadedScene);
    }

    [Fact]
    public void QuestLinesAdvanceLineTwoRepeatsItsLastAndLineOneWinsAtItsEnd()
    {
        Quest quest = GameProgress.AdvanceQuest(1);
        Assert.Equal("Feed the street", quest.name);
        Location placed = MapGenerator.locations.Single(l => l.objectives.Any(o => o.quest == quest));
        Assert.Equal(1, new PathFinder(HQ.instance.location, placed).GetPathMoveCount());

        Assert.Equal("Help the neighbours", GameProgress.AdvanceQuest(2).name);
        Assert.Equal("Clear the road", GameProgress.AdvanceQuest(2).name);
        Assert.Equal("Clear the road", GameProgress.AdvanceQuest(2).name);

        GameProgress.AdvanceQuest(1);
        Assert.Null(SceneManager.loadedScene);
        Assert.Null(GameProgress.AdvanceQuest(1));
        Assert.Equal("VictoryQuest_scene", SceneManager.loadedScene);
    }

    [Fact]
    public void FailedCrisesLightTheCounterStayWithinZeroAndFiveAndFiveLose()
    {
        // Reads the five counter lights' colours in order. Failures light them from the left.
        Color[] Lights() => scene.crisisCounter.lights.Select(i => i.color).ToArray();
        Color on = scene.crisisCounter.lightOn, off = scene.crisisCounter.lightOff;
        GameProgress.CrisisFailure();
        GameProgress.CrisisFailure();
        Assert.Equal(new[] { on, on, off, off, off }, Lights());

        // Three successes after two failures leave failedCrises at 0, not -1, with every light
        // off.
        GameProgress.CrisisSuccess();
        GameProgress.CrisisSuccess();
        GameProgress.CrisisSuccess();
        PlayerLoop.RunUntilIdle();
        Assert.Equal(0, GameProgress.failedCrises);
        Assert.Equal(new[] { off, off, off, off, off }, Lights());

        for (int i = 0; i < 4; i++)
            GameProgress.CrisisFailure();
        Assert.Null(SceneManager.loadedScene);
        // After the fifth and sixth failures, the count stays capped at 5 and the loss scene is
        // loaded.
        GameProgress.CrisisFailure();
        GameProgress.CrisisFailure();
        Assert.Equal(5, GameProgress.failedCrises);
        Assert.Equal("LossCrisis_scene", SceneManager.loadedScene);
    }
}
