using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scene is one per process, as in the engine: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, each test with a save folder of its own.
public static class TestGame
{
    public static string NewSave() => Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    public static string Start(string save = null)
    {
        save = save ?? NewSave();
        Scene.Build(save);
        return save;
    }

    // A first start walked through the tutorial: three summons, then panels 2, 3 and 4.
    public static string StartPastTutorial()
    {
        string save = Start();
        for (int i = 0; i < 3; i++) { Player.Tap("Gacha"); Player.Wait(1); }
        Player.Tap("Tuto2Next");
        Player.Tap("Tuto3Next");
        Player.Tap("Tuto4Next");
        return save;
    }
}
