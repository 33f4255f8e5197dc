using System.IO;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void PlayerDataAndMusicVolumeAreKeptAcrossStarts()
    {
        Play.FreshStart();
        GameSettings.PlayerData player = GameSettings.Instance.PlayerInfo;
        Assert.Equal(500, player.resouce.gold);
        Assert.Single(player.boughtCar);

        player.resouce.gold = 1234;
        player.boughtCar.Add(new GameSettings.CarUpgrade { carIndex = 2 });
        GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);
        MonoSingleton<SoundManager>.Instance.SwitchMuicSnapshot();
        Assert.True(File.Exists(Path.Combine(Play.Folder, "game-settings.json")));

        Play.Restart();
        player = GameSettings.Instance.PlayerInfo;
        Assert.Equal(1234, player.resouce.gold);
        Assert.Equal(new[] { 0, 2 }, player.boughtCar.ConvertAll(c => c.carIndex));
        Assert.Equal(0, GameSettings.Instance.MusicVolume);
    }
}
