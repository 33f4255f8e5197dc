/*
 * Checks the garage screen. It covers browsing cars by button and by drag, buying part upgrades
 * through the popup, the more-cash panel when gold is short, the max level, full-upgrade events,
 * unlocking cars by map progress and price, the coin effect, the tutorial, and the story on the
 * first visit. Each test starts from Garage.Open on a new save folder. To change state, a test
 * edits Garage.Player and calls Garage.Reopen, which saves that data and restarts so the garage is
 * built from it. Garage.Levels(car) is the owned car's upgraded array, indexed by part in the
 * order Engine, Gearbox, Wheels, Zombiekit, Gun, Boost, Fuel.
 */
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests
{
    [Fact]
    public void BrowsingShowsUpgradesForOwnedCarsAndTheUnlockPanelOtherwise()
    {
        // The first car has no previous car and is owned, so its part prices show.
        Garage.Open();
        Assert.False(Garage.Visible("PrevCar"));
        Assert.True(Garage.Visible("EnginePrice"));

        // The motorbike is not owned. At currentMap 0 it shows its price and the map to finish,
        // with no buy button and no upgrades.
        Game.Click("NextCar");
        Play.Wait(1);
        Assert.Equal("motorbike", Play.Shown("CarName"));
        Assert.Equal("1500", Play.Shown("CarPrice"));
        Assert.Equal("finish map 1 to unlock", Play.Shown("CantBuy"));
        Assert.False(Garage.Visible("BuyCar"));
        Assert.False(Garage.Visible("EnginePrice"));

        // A drag from 600 to 400 moves one car forward, as NextCar does; the drag from 400 to 600
        // moves one car back.
        Game.Command("drag 600 400");
        Play.Wait(1);
        Assert.Equal("lambo", Play.Shown("CarName"));
        Assert.Equal("SpeedStars: ###", Game.Line(Game.Find("SpeedStars")));
        for (int i = 0; i < 3; i++) Game.Click("NextCar");
        Play.Wait(1);
        Assert.Equal("tank", Play.Shown("CarName"));
        // Tank is the last car, so NextCar hides there.
        Assert.False(Garage.Visible("NextCar"));

        Game.Command("drag 400 600");
        Play.Wait(1);
        Assert.Equal("heavy", Play.Shown("CarName"));
    }

    [Fact]
    public void BuyingAPartTakesTheGoldRaisesTheLevelAndChangesTheCar()
    {
        Garage.Open();
        FirebaseAnalytics.Events.Clear();
        // Wheels are at level 1, so the popup offers level 2 for $230.
        Game.Click("Wheels");
        Assert.Equal("WHEELS", Play.Shown("PopupPart"));
        Assert.Equal("sedan", Play.Shown("PopupCar"));
        Assert.Equal("wheels level 2", Play.Shown("PopupDesc"));
        Assert.Equal("$230", Play.Shown("PopupPrice"));

        // Buying leaves 500 − 230 = 270 gold and sets wheels to level 2. The popup then shows the
        // next level's price, $420.
        Game.Click("Buy");
        Assert.Equal(270, Garage.Player.resouce.gold);
        Assert.Equal(2, Garage.Levels(0)[2]);
        Assert.Equal("270", Play.Shown("Gold"));
        Assert.Equal("$420", Play.Shown("PopupPrice"));
        // The garage car is rebuilt for the new level: Nay reads 1 and every Wheel sprite becomes
        // wheel1.
        CarProperty car = Object.FindObjectOfType<CarProperty>();
        Assert.Equal(1, car.Nay);
        Assert.All(car.GetComponentsInChildren<SpriteRenderer>().Where(r => r.name.StartsWith("Wheel")), r => Assert.Equal("wheel1", r.sprite.name));
        Assert.Contains("Upgrade", FirebaseAnalytics.Events);

        // Reloading the save shows the new level was written at purchase.
        GameSettings.LoadPlayerData(GameSettings.SavedPlayerPath);
        Assert.Equal(2, Garage.Levels(0)[2]);

        Game.Click("ClosePopup");
        Assert.Equal("$420", Play.Shown("WheelsPrice"));
        // The pips show two of three levels filled.
        Assert.Equal("WheelsPips: ##-", Game.Line(Game.Find("WheelsPips")));
        int opened = 0;
        // Counting onClick shows a click on the part raises the event exactly once.
        Game.Find("Wheels").GetComponent<UpgradePartUI>().onClick += () => opened++;
        Game.Click("Wheels");
        Assert.Equal(1, opened);
        Game.Click("ClosePopup");
        Game.Click("Gun");
        Game.Click("Buy");
        // Buying the gun activates the car's GunEffect object. The true argument also finds it if
        // it was inactive. Dan reads 0.
        Assert.True(car.GetComponentsInChildren<GunEffect>(true)[0].gameObject.activeSelf);
        Assert.Equal(0, car.Dan);
    }

    [Fact]
    public void TooLittleGoldOpensMoreCashAndTheTopLevelShowsMax()
    {
        Garage.Open();
        // Gearbox level 2 takes 340 gold (500 − 340 = 160). The second Buy cannot be paid, so it
        // opens the more-cash title and the ad reward instead of buying.
        Game.Click("Gearbox");
        Game.Click("Buy");
        Game.Click("Buy");
        Assert.Equal(160, Garage.Player.resouce.gold);
        Assert.Equal(2, Garage.Levels(0)[1]);
        Assert.True(Garage.Visible("MoreCashTitle"));
        Assert.True(Garage.Visible("RewardGold"));
        Game.Click("ClosePopup");
        // With 160 gold, the Gun popup shows no ad reward.
        Game.Click("Gun");
        Assert.False(Garage.Visible("RewardGold"));

        Garage.Player.resouce.gold = 100000;
        // At gearbox level 3 the popup shows max. Buy then takes no gold and leaves the level at
        // 3, even with 100000 gold.
        Garage.Player.boughtCar[0].upgraded[1] = 3;
        Garage.Reopen();
        Game.Click("Gearbox");
        Assert.Equal("max", Play.Shown("PopupPrice"));
        Game.Click("Buy");
        Assert.Equal(100000, Garage.Player.resouce.gold);
        Assert.Equal(3, Garage.Levels(0)[1]);
    }

    [Theory]
    [InlineData(new[] { 2, 1, 1, 0, 0, 1, 1 }, 0, "Upgrade_Full_1")]
    [InlineData(new[] { 3, 3, 2, 0, 0, 1, 1 }, 2, "Upgrade_Full_3")]
    [InlineData(new[] { 3, 3, 3, 2, 10, 10, 9 }, 6, "Upgrade_Full_All")]
    [InlineData(new[] { 1, 1, 1, 0, 0, 1, 1 }, 4, "Upgrade")]
    public void FullUpgradeEventsFireAtTheirLevels(int[] levels, int part, string expected)
    {
        Garage.Open();
        Garage.Player.resouce.gold = 100000;
        // Each row sets all seven levels and buys one part, expecting exactly one Upgrade event.
        // Engine 2→3 sends Upgrade_Full_1, and wheels 2→3 beside full engine and gearbox sends
        // Upgrade_Full_3. Fuel 9→10 with all else full sends Upgrade_Full_All, and gun 0→1 sends
        // only Upgrade.
        Garage.Player.boughtCar[0].upgraded = levels;
        Garage.Reopen();
        FirebaseAnalytics.Events.Clear();
        Game.Click(new[] { "Engine", "Gearbox", "Wheels", "Zombiekit", "Gun", "Boost", "Fuel" }[part]);
        Game.Click("Buy");
        Assert.Equal(new[] { expected }, FirebaseAnalytics.Events.Where(e => e.StartsWith("Upgrade")));
    }

    [Fact]
    public void UnlockingACarTakesItsPriceWhenTheMapAllowsIt()
    {
        Garage.Open();
        // currentMap 1 meets the motorbike's finish-map-1 rule. 1000 gold is below its 1500 price,
        // so BuyCar opens more cash and buys nothing.
        Garage.Player.currentMap = 1;
        Garage.Player.resouce.gold = 1000;
        Garage.Reopen();
        Game.Click("NextCar");
        Play.Wait(1);
        Game.Click("BuyCar");
        Assert.True(Garage.Visible("MoreCashTitle"));
        Assert.Single(Garage.Player.boughtCar);

        Garage.Player.resouce.gold = 2000;
        FirebaseAnalytics.Events.Clear();
        // With 2000 gold the purchase leaves 500 and makes car 1 current. It sends Unlock_Car
        // Car_Count=1, plays the firework, and shows upgrades in place of the price.
        Game.Click("BuyCar");
        Play.Wait(1.5f);
        Assert.Equal(500, Garage.Player.resouce.gold);
        Assert.Equal(new[] { 0, 1 }, Garage.Player.boughtCar.Select(c => c.carIndex));
        Assert.Equal(1, Garage.Player.currentCar);
        Assert.Contains("Unlock_Car Car_Count=1", FirebaseAnalytics.Events);
        Assert.True(Object.FindObjectOfType<Firework>().GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.True(Garage.Visible("EnginePrice"));
        Assert.False(Garage.Visible("CarPrice"));
        GameSettings.LoadPlayerData(GameSettings.SavedPlayerPath);
        Assert.Equal(2, Garage.Player.boughtCar.Count);

        Garage.Player.currentMap = 4;
        Garage.Player.resouce.gold = 80000;
        Garage.Reopen();
        // Extra NextCar clicks stop on tank, the last car. At map 4, buying it appends index 5
        // after 0 and 1.
        for (int i = 0; i < 5; i++) Game.Click("NextCar");
        Play.Wait(1);
        Assert.Equal("tank", Play.Shown("CarName"));
        Game.Click("BuyCar");
        Assert.Equal(new[] { 0, 1, 5 }, Garage.Player.boughtCar.Select(c => c.carIndex));
    }

    [Fact]
    public void CoinsFlyToTheGoldOneByOneWithTheirSoundThenCallBack()
    {
        Garage.Open();
        AudioSource sound = MonoSingleton<SoundManager>.Instance.GetComponent<AudioSource>();
        // Clearing the one-shot list first means only the coin sounds are counted.
        sound.oneShots.Clear();
        bool done = false;
        // With 0.2, 3 and 0.1, one coin sound has played after 0.25 s and the callback has not
        // run. By 0.5 s all three sounds have played and the callback has run.
        Object.FindObjectOfType<CoinEffect>().Collect(Game.Find("Day3").transform, 0.2f, 3, 0.1f, () => done = true);
        Play.Wait(0.25f);
        Assert.Single(sound.oneShots);
        Assert.False(done);
        Play.Wait(0.25f);
        Assert.Equal(new[] { "coin", "coin", "coin" }, sound.oneShots.Select(c => c.name));
        Assert.True(done);
    }

    [Fact]
    public void TutorialShowsOneStepAndStoresTheNext()
    {
        Garage.Open();
        // Each garage start shows one tutorial step and stores the next step's number as Tutorial
        // in PlayerPrefs. Step 0 stores 1, a restart shows step 1 and stores 2, and clicking
        // Engine moves on to step 2 and stores 3.
        Assert.True(Garage.Visible("TutorialStep0"));
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));

        Garage.Reopen();
        Assert.True(Garage.Visible("TutorialStep1"));
        Assert.False(Garage.Active("TutorialStep0"));
        Assert.Equal(2, PlayerPrefs.GetInt("Tutorial"));

        Game.Click("Engine");
        Play.Wait(1.1f);
        Assert.True(Garage.Visible("TutorialStep2"));
        Assert.Equal(3, PlayerPrefs.GetInt("Tutorial"));
    }

    [Fact]
    public void TheStoryPlaysOnTheFirstVisitOnly()
    {
        // FreshStart is used without Garage.Open's eight-second wait, so the fade can be seen. The
        // story canvas shows while the main icons are at alpha 0, then the two swap within two
        // seconds.
        Play.FreshStart();
        while (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Garage") Engine.Step();
        Play.Wait(0.5f);
        Assert.True(Game.Find("StoryCanvas").GetComponent<CanvasGroup>().alpha > 0);
        Assert.Equal(0, Game.Find("MainIconCanvas").GetComponent<CanvasGroup>().alpha);
        Play.Wait(1.5f);
        Assert.Equal(0, Game.Find("StoryCanvas").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(1, Game.Find("MainIconCanvas").GetComponent<CanvasGroup>().alpha);

        // On a restart with the same folder the story animation has no tracks, and the icons are
        // fully visible at once.
        Play.Restart();
        while (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Garage") Engine.Step();
        Play.Wait(0.1f);
        Assert.Empty(Object.FindObjectOfType<Spine.Unity.SkeletonGraphic>().AnimationState.Tracks);
        Assert.Equal(1, Game.Find("MainIconCanvas").GetComponent<CanvasGroup>().alpha);
    }
}
