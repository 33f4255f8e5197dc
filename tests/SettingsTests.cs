/*
 * Tests how player progress and audio settings are saved, along with the settings panel's
 * switches, volume buttons and map input, reminder scheduling and button analytics. Most tests
 * begin with Play.FreshStart or Garage.Open and act through named UI objects. Several then call
 * Play.Restart to check that the state survives a new start. Saving goes through
 * GameSettings.SavePlayerData to SavedPlayerPath, and restarted runs read that file back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.SimpleAndroidNotifications;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void ProgressAndMusicVolumeAreKeptAcrossStarts()
    {
        Play.FreshStart();
        GameSettings.PlayerData player = GameSettings.Instance.PlayerInfo;
        Assert.Equal(500, player.resouce.gold);
        Assert.Single(player.boughtCar);

        // Each value is changed from its fresh default, so the checks after the restart can only
        // pass if the save carried it.
        player.resouce.gold = 1234;
        player.boughtCar.Add(new GameSettings.CarUpgrade { carIndex = 2 });
        player.boughtCar[0].upgraded[4] = 3;
        player.currentMap = 3;
        player.missionOne = 4;
        player.currentMissionTwo = 7;
        GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);
        // This is called after saving, and the restart check expects MusicVolume to read 0.
        MonoSingleton<SoundManager>.Instance.SwitchMuicSnapshot();
        Assert.True(File.Exists(Path.Combine(Play.Folder, "game-settings.json")));

        Play.Restart();
        player = GameSettings.Instance.PlayerInfo;
        Assert.Equal(1234, player.resouce.gold);
        // The fresh car with index 0 stays first, and the added car with index 2 comes after it.
        Assert.Equal(new[] { 0, 2 }, player.boughtCar.ConvertAll(c => c.carIndex));
        // Only slot 4 was set, to 3; the other six values are the fresh car's defaults.
        Assert.Equal(new[] { 1, 1, 1, 0, 3, 1, 1 }, player.boughtCar[0].upgraded);
        Assert.Equal(3, player.currentMap);
        Assert.Equal(4, player.missionOne);
        Assert.Equal(7, player.currentMissionTwo);
        Assert.Equal(0, GameSettings.Instance.MusicVolume);
    }

    [Fact]
    public void TheSwitchesTurnTheirSnapshotsAndTheChoiceIsKept()
    {
        Garage.Open();
        Game.Click("Settings");
        Play.Wait(0.1f);
        Assert.Equal("Music: On", Play.Shown("MusicText"));
        Game.Click("MusicSwitch");
        Game.Click("SoundSwitch");
        Assert.Equal("Music: Off", Play.Shown("MusicText"));
        Assert.Equal("Sound: Off", Play.Shown("SoundText"));
        Assert.Equal("MusicOff", GameAssets.Music.current.name);
        Assert.Equal("SoundOff", GameAssets.Sound.current.name);

        Play.Restart();
        // Eight seconds after the restart, the switched-off music snapshot is expected to be
        // active again.
        Play.Wait(8);
        Assert.Equal("MusicOff", GameAssets.Music.current.name);
        Game.Click("Settings");
        Play.Wait(0.1f);
        Assert.Equal("Music: Off", Play.Shown("MusicText"));
        Game.Click("MusicSwitch");
        Assert.Equal("Music: On", Play.Shown("MusicText"));
        Assert.Equal("MusicOn", GameAssets.Music.current.name);
    }

    [Fact]
    public void TheVolumeButtonsMoveEachVolumeByOneWithinItsBounds()
    {
        Garage.Open();
        Game.Click("Settings");
        Play.Wait(0.1f);
        Slider music = Game.Find("MusicVolume").GetComponent<Slider>();
        Slider sfx = Game.Find("SfxVolume").GetComponent<Slider>();
        Game.Click("MusicUp");
        // One click gives 2, so the music volume starts at 1.
        Assert.Equal(2, music.value);
        // The clicks would reach 2 + 12 = 14, but the value stops at 10 in both the settings and
        // the slider, and the SoundManager receives 10 / 10 = 1.
        for (int i = 0; i < 12; i++) Game.Click("MusicUp");
        Assert.Equal(10, GameSettings.Instance.MusicVolume);
        Assert.Equal(10, music.value);
        Assert.Equal(1, MonoSingleton<SoundManager>.Instance.MusicVolume);
        // Three clicks try to go below the lower bound, so the settings and the slider stay at 0.
        for (int i = 0; i < 3; i++) Game.Click("SfxDown");
        Assert.Equal(0, GameSettings.Instance.SfxVolume);
        Assert.Equal(0, sfx.value);
        Assert.Equal(0, MonoSingleton<SoundManager>.Instance.SfxVolume);
        Game.Click("SfxUp");
        // One step up gives the SoundManager 1 / 10 = 0.1, compared to three decimal places.
        Assert.Equal(0.1f, MonoSingleton<SoundManager>.Instance.SfxVolume, 3);

        Game.Click("VolumeOK");
        Assert.False(Garage.Active("MusicUp"));
    }

    [Fact]
    public void AtStartTheRemindersAreScheduledForTheNextNineOClockAndThreeDaysLater()
    {
        Play.FreshStart();
        // A stale entry is added first; expecting exactly two entries afterwards shows it is
        // cleared before rescheduling.
        NotificationManager.Scheduled.Add((DateTime.Now, "old", "old"));
        Play.Wait(8);
        // At 14:30 the first reminder is tomorrow at 09:00, and at 08:15 it is today at 09:00; the
        // second falls three days after the first.
        DateTime next = DateTime.Now.Hour >= 9 ? DateTime.Today.AddDays(1).AddHours(9) : DateTime.Today.AddHours(9);
        // Seconds are dropped, so timing differences within a minute do not fail the comparison.
        Assert.Equal(new[] { next, next.AddDays(3) }, NotificationManager.Scheduled.Select(n => new DateTime(n.at.Year, n.at.Month, n.at.Day, n.at.Hour, n.at.Minute, 0)));
    }

    [Theory]
    [InlineData(8, 59, 59, 14)]
    [InlineData(9, 0, 0, 15)]
    public void NineOClockIsTodayBeforeNineAndTomorrowFromNineOn(int hour, int minute, int second, int day)
    {
        // CompareDate is private, so it is found by reflection; the call asks for the next
        // 09:00:00 after the given moment.
        MethodInfo compare = typeof(Notification).GetMethod("CompareDate", BindingFlags.Instance | BindingFlags.NonPublic);
        // At 08:59:59 on the 14th the result stays on the 14th, but at exactly 09:00:00 it moves
        // to the 15th, so nine o'clock itself counts as passed.
        var at = (DateTime)compare.Invoke(new Notification(), new object[] { new DateTime(2026, 12, 14, hour, minute, second), 9, 0, 0 });
        Assert.Equal(day, at.Day);
    }

    [Fact]
    public void AButtonLogsItsName()
    {
        Garage.Open();
        // Clearing first drops events logged while the garage opened, which leaves only the
        // click's one event.
        FirebaseAnalytics.Events.Clear();
        Game.Click("ShopButton");
        Assert.Equal(new[] { "Shop_Btn" }, FirebaseAnalytics.Events);
    }

    [Theory]
    [InlineData("3", 2)]
    [InlineData("three", 0)]
    public void TypingAMapNumberSelectsThatMap(string typed, int map)
    {
        Garage.Open();
        Game.Click("Settings");
        Game.Command("type MapInput " + typed);
        Game.Command("tap SelectMap OnSelectMap MapInput");
        Assert.Equal(map, GameSettings.Instance.PlayerInfo.currentMap);
        // Reloading from the saved path shows the selection was also written to disk.
        GameSettings.LoadPlayerData(GameSettings.SavedPlayerPath);
        Assert.Equal(map, GameSettings.Instance.PlayerInfo.currentMap);
    }
}
