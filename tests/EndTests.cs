/*
 * Drives runs to their end and checks what happens there: the mission payout on game over, the
 * distance screen's gold lines and its single payment, the double-reward and double-money
 * multipliers, replay, finishing a map with its unlock, pause, and the rate prompt. Most tests
 * pass a setup callback to Map.Start, which applies it to the player data before the reopen that
 * saves and loads it. They then clear the road and place their own zombies. Each check waits first
 * with Play.Wait, long enough for a screen change or scene load. Gold is checked in memory and,
 * where it matters, again after the save file is reloaded.
 */
using System;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using Xunit;
using Scenes = UnityEngine.SceneManagement.SceneManager;

/// <summary>
/// Game state lives in singletons and a save folder, not in this instance. Each test therefore
/// begins with Map.Start or Garage.Open, and both of those start on a new save folder.
/// </summary>
public class EndTests
{
    /// <summary>A run whose first mission (kill 100 zombies) lacks one kill; one zombie is hit, then the car stalls.</summary>
    static CarControl StallAfterAKill(Action<GameSettings.PlayerData> setup = null)
    {
        // The callback runs between the first garage visit and the reopen. These mission values
        // are therefore saved, then loaded into the run.
        CarControl car = Map.Start(p =>
        {
            // A new player ends with initAllMission false and three missions set (see
            // ANewPlayerGetsThreeDifferentMissions). This sets the same state, with chosen
            // indices.
            p.initAllMission = false;
            p.missionOne = 1;
            p.missionTwo = 0;
            p.missionThree = 6;
            // This is 99 of the 100 kills, so the single zombie placed below completes mission one
            // during the run.
            p.currentMissionOne = 99;
            // The extra setup runs last, so a caller can change any of the values above.
            setup?.Invoke(p);
        });
        // With the map's own obstacles and pickups gone, the only thing the car meets is the one
        // zombie placed 6 units ahead.
        Map.ClearRoad();
        MapScene.Zombies(car.RigidPos.x + 6, 1);
        // Only a velocity is set, with no gas held, so the car coasts through the zombie and
        // stops. After five seconds the end screen with OK is showing.
        Map.Body.velocity = new Vector2(6, 0);
        Play.Wait(5);
        return car;
    }

    [Fact]
    public void GameOverPaysTheMissionsThenTheDistanceScreenPaysOnce()
    {
        CarControl car = StallAfterAKill();
        GameSettings.PlayerData player = GameSettings.Instance.PlayerInfo;
        // A new player holds 500 gold. The finished mission has already paid 400 before the
        // distance screen pays anything.
        Assert.Equal(500 + 400, player.resouce.gold);
        // Mission one's progress resets to 0, and it gets a new index different from the other two
        // missions.
        Assert.Equal(0, player.currentMissionOne);
        Assert.DoesNotContain(player.missionOne, new[] { player.missionTwo, player.missionThree });
        Assert.True(Garage.Visible("OK"));
        Assert.False(Garage.Visible("PauseGarage"));
        // The old mission text stays for a moment. Two seconds later it shows the new mission's
        // description from the mission table.
        Assert.Equal("kill 100 zombies", Play.Shown("Mission1Text"));
        Play.Wait(2);
        Assert.Equal(GameAssets.Missions.dataArray[player.missionOne].decs, Play.Shown("Mission1Text"));

        // Half a second after OK the distance screen is still inactive. After another 0.6 s its
        // gold lines are filled.
        Game.Click("OK");
        Play.Wait(0.5f);
        Assert.False(Garage.Active("DistanceUI"));
        Play.Wait(0.6f);
        // Distance gold is the car's x divided by 3, then truncated. A car stopped at x = 31.5
        // gives $10. One zombie pays $10, and the mission line repeats the 400 already paid.
        int distance = (int)(car.RigidPos.x / 3);
        Assert.Equal("$" + distance, Play.Shown("DistanceGold"));
        Assert.Equal("$10", Play.Shown("ZombieGold"));
        Assert.Equal("$400", Play.Shown("MissionGold"));
        Assert.Equal((distance + 10 + 400).ToString(), Play.Shown("TotalGold"));
        // The stored gold is 900 plus distance gold plus zombie gold. The 400 in the total is not
        // added a second time.
        Assert.Equal(900 + distance + 10, player.resouce.gold);
        // The end screen keeps timeScale at 0. The rate prompt stays hidden, because here it
        // appears only after a finished map.
        Assert.Equal(0, Time.timeScale);
        Assert.False(Garage.Visible("RateGame"));

        // Going to the garage pays nothing more: the garage's Gold text shows the same sum.
        Game.Click("Garage");
        Play.Wait(4);
        Assert.Equal((900 + distance + 10).ToString(), Play.Shown("Gold"));
        GameSettings.LoadPlayerData(GameSettings.SavedPlayerPath);
        Assert.Equal(900 + distance + 10, player.resouce.gold);
    }

    [Fact]
    public void TheDoubleRewardPaysTheTotalAgainOnlyOnce()
    {
        // This is the same stalled run, so the total includes the 400 mission line.
        StallAfterAKill();
        Game.Click("OK");
        Play.Wait(1.1f);
        int gold = GameSettings.Instance.PlayerInfo.resouce.gold;
        string total = Play.Shown("TotalGold");
        // The double-reward button offers the shown total again, prefixed with a plus sign.
        Assert.Equal("+" + total, Play.Shown("DoubleRewardText"));
        // One click pays the total a second time, hides the button and doubles the shown total.
        // With a total of 415, gold rises by 415 and TotalGold reads 830.
        Game.Click("DoubleReward");
        Assert.False(Garage.Visible("DoubleReward"));
        Assert.Equal(gold + int.Parse(total), GameSettings.Instance.PlayerInfo.resouce.gold);
        Assert.Equal((2 * int.Parse(total)).ToString(), Play.Shown("TotalGold"));

        // Leaving for the garage must not pay the doubled amount again.
        Game.Click("Garage");
        Play.Wait(4);
        Assert.Equal(gold + int.Parse(total), GameSettings.Instance.PlayerInfo.resouce.gold);
    }

    [Fact]
    public void WhileDoubleMoneyIsAheadRunGoldIsPaidTwice()
    {
        // DoubleMoney is stored as the tick count one hour from now. It is written to PlayerPrefs
        // before the reopen, so the run starts with it in the future.
        CarControl car = StallAfterAKill(p => PlayerPrefs.SetString("DoubleMoney", DateTime.Now.AddHours(1).Ticks.ToString()));
        Game.Click("OK");
        Play.Wait(1.1f);
        int distance = (int)(car.RigidPos.x / 3);
        // Both run-gold lines get an x2 suffix and are paid twice; the 400 mission gold is not
        // doubled. With distance 10, gold is 900 + 2 × (10 + 10) = 940.
        Assert.Equal("$" + distance + " x2", Play.Shown("DistanceGold"));
        Assert.Equal("$10 x2", Play.Shown("ZombieGold"));
        Assert.Equal(900 + 2 * (distance + 10), GameSettings.Instance.PlayerInfo.resouce.gold);
    }

    [Fact]
    public void ReplayLoadsTheSameMapAgainAfterAnInterstitial()
    {
        // currentMap counts from 0, so map 2 is the scene named Map3.
        StallAfterAKill(p => p.currentMap = 2);
        Game.Click("OK");
        Play.Wait(1.1f);
        // Output.Of captures the console while Replay is clicked. The interstitial's log line
        // there shows the ad ran before the reload.
        string shown = Output.Of(() => Game.Click("Replay"));
        Assert.Contains("Ad: interstitial shown", shown);
        GameController before = GameController.Instance;
        Play.Wait(3);
        Assert.Equal("Map3", Scenes.GetActiveScene().name);
        // A different GameController instance shows the scene was loaded again. timeScale is back
        // to 1 after the end screen had stopped it.
        Assert.NotSame(before, GameController.Instance);
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(4, 4)]
    public void CompletingAMapUnlocksTheNextOnceAndNextGoesBackToTheGarage(int map, int unlocked)
    {
        // Row (0, 1): finishing map 0 unlocks map 1 and sends one Unlock_Map_2 event. Row (4, 4):
        // finishing map 4 with currentMap already 4 leaves it at 4 and sends no unlock event.
        CarControl car = Map.Start(p => p.currentMap = map);
        Map.ClearRoad();
        // Events are cleared after Map.Start, so only those sent by the finish are counted.
        FirebaseAnalytics.Events.Clear();
        // Placing the body one unit past the map's end point triggers the finish. 1.1 s later the
        // door is active and the car's control is disabled.
        Map.Body.position = new Vector2(MapScene.EndX(map) + 1, 2.2f);
        Play.Wait(1.1f);
        Assert.True(Garage.Active("Door"));
        Assert.False(car.enabled);
        Play.Wait(2);
        // With control off the car still rolls on and comes to rest 12 to 30 units past the end.
        Assert.InRange(car.RigidPos.x, MapScene.EndX(map) + 12, MapScene.EndX(map) + 30);
        Assert.True(Garage.Visible("OK"));
        Assert.Equal(unlocked, GameSettings.Instance.PlayerInfo.currentMap);
        Assert.Equal(map == 0 ? new[] { "Unlock_Map_2" } : new string[0], FirebaseAnalytics.Events.Where(e => e.StartsWith("Unlock_Map")));

        // A finished map's end screen offers Next and the rate prompt instead of Replay. Waiting
        // on it does not unlock a second time.
        Game.Click("OK");
        Assert.True(Garage.Visible("Next"));
        Assert.True(Garage.Visible("RateGame"));
        Assert.False(Garage.Visible("Replay"));
        Play.Wait(3);
        Assert.Equal(unlocked, GameSettings.Instance.PlayerInfo.currentMap);

        Game.Click("Next");
        Play.Wait(1);
        // One second after Next, the path line from the unlocked map to the one after it is partly
        // filled. The garage loads a few seconds later.
        Assert.InRange(Game.Find("Line" + unlocked + "To" + (unlocked + 1)).GetComponent<UnityEngine.UI.Image>().fillAmount, 0.3f, 0.7f);
        Play.Wait(3);
        Assert.Equal("Garage", Scenes.GetActiveScene().name);
        GameSettings.LoadPlayerData(GameSettings.SavedPlayerPath);
        Assert.Equal(unlocked, GameSettings.Instance.PlayerInfo.currentMap);
    }

    [Fact]
    public void OneRunMissionsStartFromNothingAndTotalsAddUpAcrossRuns()
    {
        // Mission 0 counts within one run and mission 1 across runs. Both are saved at 5, but only
        // mission one is back at 0 once the map starts.
        Map.Start(p =>
        {
            p.initAllMission = false;
            p.missionOne = 0;
            p.missionTwo = 1;
            p.missionThree = 6;
            p.currentMissionOne = 5;
            p.currentMissionTwo = 5;
        });
        Assert.Equal(0, GameSettings.Instance.PlayerInfo.currentMissionOne);
        Map.ClearRoad();
        // Two zombies bring mission one to 2 and mission two to 5 + 2 = 7.
        MapScene.Zombies(Map.Car.RigidPos.x + 6, 2);
        Map.Body.velocity = new Vector2(6, 0);
        Play.Wait(5);
        GameSettings.PlayerData player = GameSettings.Instance.PlayerInfo;
        Assert.Equal(2, player.currentMissionOne);
        Assert.Equal(7, player.currentMissionTwo);

        Game.Click("OK");
        Play.Wait(1.1f);
        Game.Click("Garage");
        Play.Wait(4);
        Game.Click("Missions");
        Play.Wait(0.1f);
        // The missions screen shows progress against each target: 2/15, 7/100, and 0/5 for mission
        // 6, which nothing advanced.
        Assert.Equal("2/15", Play.Shown("Mission1Progress"));
        Assert.Equal("7/100", Play.Shown("Mission2Progress"));
        Assert.Equal("0/5", Play.Shown("Mission3Progress"));
    }

    [Fact]
    public void ANewPlayerGetsThreeDifferentMissions()
    {
        Map.Start();
        GameSettings.PlayerData player = GameSettings.Instance.PlayerInfo;
        Assert.False(player.initAllMission);
        // Three distinct indices means no mission is repeated; each falls in 0 to 9.
        Assert.Equal(3, new[] { player.missionOne, player.missionTwo, player.missionThree }.Distinct().Count());
        Assert.All(new[] { player.missionOne, player.missionTwo, player.missionThree }, m => Assert.InRange(m, 0, 9));
    }

    [Fact]
    public void PauseStopsTheGameAndTheMusicUntilItCloses()
    {
        CarControl car = Map.Start(p => p.currentMap = 4);
        Map.ClearRoad();
        // One second of gas gets the car moving, so an unchanged x while paused shows that time
        // stopped.
        GameController.Instance.Gas(true);
        Play.Wait(1);
        // Pause sets timeScale to 0, switches the music to its off clip, shows the pause buttons
        // and hides OK.
        Game.Click("Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("MusicOff", GameAssets.Music.current.name);
        Assert.True(Garage.Visible("PauseGarage") && Garage.Visible("PauseReplay"));
        Assert.False(Garage.Visible("OK"));
        float x = car.RigidPos.x;
        Play.Wait(1);
        Assert.Equal(x, car.RigidPos.x);

        // Closing the pause restores time and music. It does not bring back the mission text, and
        // the car moves again.
        Game.Click("ClosePause");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("MusicOn", GameAssets.Music.current.name);
        Assert.False(Garage.Visible("Mission1Text"));
        Play.Wait(1);
        Assert.True(car.RigidPos.x > x);

        Game.Click("Pause");
        // PauseReplay reloads the map with sound on. Later, PauseGarage loads the garage with
        // timeScale back at 1, although the pause had set it to 0.
        Game.Click("PauseReplay");
        Assert.Equal("SoundOn", GameAssets.Sound.current.name);
        Play.Wait(5);
        Game.Click("Pause");
        Game.Click("PauseGarage");
        Play.Wait(4);
        Assert.Equal("Garage", Scenes.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RatingOpensTheStoreAndTheRatePromptStaysHiddenAfter()
    {
        Map.Start();
        // Finishing map 0 shows the rate prompt. Rating prints the store URL and stores Rated = 1
        // in PlayerPrefs.
        Map.Body.position = new Vector2(MapScene.EndX(0) + 1, 2.2f);
        Play.Wait(3.2f);
        Game.Click("OK");
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME", Output.Of(() => Game.Click("RateGame")));
        Assert.Equal(1, PlayerPrefs.GetInt("Rated"));

        // Next, then Go, leads into Map2, which is finished the same way. With Rated stored, that
        // end screen shows Next but no rate prompt.
        Game.Click("Next");
        Play.Wait(5);
        Game.Click("GoButton");
        while (Scenes.GetActiveScene().name != "Map2") Engine.Step();
        Play.Wait(4);
        Map.Body.position = new Vector2(MapScene.EndX(1) + 1, 2.2f);
        Play.Wait(3.2f);
        Game.Click("OK");
        Assert.True(Garage.Visible("Next"));
        Assert.False(Garage.Visible("RateGame"));
    }
}
