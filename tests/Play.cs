using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the README's start command does, on a save folder of its own.</summary>
static class Play
{
    public static string Folder;

    /// <summary>A first start: an empty save folder.</summary>
    public static void FreshStart()
    {
        Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Folder);
        Game.Start();
    }

    /// <summary>Quits and starts again on the same save folder.</summary>
    public static void Restart() => Game.Start();

    public static void Wait(float seconds) => Engine.Wait(seconds);

    /// <summary>The text shown on screen under that name.</summary>
    public static string Shown(string name) => Game.Find(name).GetComponent<Text>().text;
}
