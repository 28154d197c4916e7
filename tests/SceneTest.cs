using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new game on a fresh scene of the start program, with its own save folder.
/// </summary>
public abstract class SceneTest
{
    protected GameScene scene;

    protected SceneTest()
    {
        string folder = Path.Combine(Path.GetTempPath(), "mapgame-tests", Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
        Application.persistentDataPath = folder;
        LocationMouseEvents.clickable = true;
        scene = GameScene.Build(false);
        PlayerLoop.RunUntilIdle();
    }

    protected static Location Start => LocationMouseEvents.currentLocation;

    protected static Location At(int moves) => MapGenerator.locations.First(l => new PathFinder(Start, l).GetPathMoveCount() == moves);

    /// <summary>Progress, pin, HQ and the map as the start program prints them.</summary>
    protected static string MapScreen(GameScene s) => string.Join("\n", Program.Screen(s).Split('\n').Take(4 + MapGenerator.locations.Count));
}
