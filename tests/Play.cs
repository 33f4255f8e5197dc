using System;
using System.IO;
using System.Linq;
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

static class Garage
{
    /// <summary>A new player's first start, waited into the garage.</summary>
    public static void Open()
    {
        Play.FreshStart();
        Play.Wait(8);
    }

    /// <summary>Saves the player data as the game does, starts again and waits into the garage.</summary>
    public static void Reopen()
    {
        GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);
        Play.Restart();
        Play.Wait(8);
    }

    public static GameSettings.PlayerData Player => GameSettings.Instance.PlayerInfo;
    public static int[] Levels(int car) => Player.boughtCar.Find(c => c.carIndex == car).upgraded;
    public static bool Visible(string name) => Game.All().Any(go => go.name == name && Game.Visible(go));
    public static bool Active(string name) => Game.All().Any(go => go.name == name && go.activeInHierarchy);
}

static class Map
{
    public static CarControl Car => GameController.Instance.Car;
    public static Rigidbody2D Body => Car.GetComponentsInChildren<Rigidbody2D>()[0];

    /// <summary>From the garage through go into the current map, past the countdown.</summary>
    public static CarControl Start(Action<GameSettings.PlayerData> setup = null)
    {
        Garage.Open();
        setup?.Invoke(Garage.Player);
        Garage.Reopen();
        Game.Click("GoButton");
        while (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.StartsWith("Map")) Engine.Step();
        Play.Wait(4.1f);
        return Car;
    }

    /// <summary>Takes the map's own obstacles and pickups away, for a test that lays its own.</summary>
    public static void ClearRoad()
    {
        foreach (GameObject go in Game.All().Where(go => go.GetComponent<Obstacle>() != null || go.GetComponent<Bonus>() != null).ToArray())
            UnityEngine.Object.DestroyImmediate(go);
    }

    public static bool Played(string name) => Game.Find(name).GetComponent<Animation>().playCount > 0;
    public static string Warning => Game.Line(Game.Find("WarningSpine"));
}

static class Output
{
    /// <summary>What the game prints while <paramref name="act"/> runs.</summary>
    public static string Of(Action act)
    {
        TextWriter was = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { act(); }
        finally { Console.SetOut(was); }
        return text.ToString();
    }
}
