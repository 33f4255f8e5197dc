/*
 * Checks that a restart after saving gold ends in the Garage scene, showing that gold and the
 * sedan.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingSceneLeadsToTheGarageWithTheSavedGold()
    {
        Play.FreshStart();
        GameSettings.Instance.PlayerInfo.resouce.gold = 777;
        GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);

        Play.Restart();
        // The wait allows for loading before the active scene is checked.
        Play.Wait(8);
        Assert.Equal("Garage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("777", Play.Shown("Gold"));
        Assert.Equal("sedan", Play.Shown("CarName"));
    }
}
