/*
 * Checks the gifts paid in the garage: the daily gift day by day with its last-day car, the hourly
 * gift, store packs with and without a paying store, the ad reward offered when gold is short, the
 * TV gift and the native ad. Tests set dates and counters on Garage.Player, then call
 * Garage.Reopen, so the garage works out what is due from the saved values. Most tests then check
 * gold both in memory and after a reload or restart. A new player starts with 500 gold.
 * UnityPurchasing.PaysForTests decides whether a store purchase pays.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class GiftTests
{
    [Fact]
    public void TheDailyGiftPaysItsDayOnceAndIsNotDueAgainTheSameDay()
    {
        // Day 1 is due on the first visit, and the panel opens without its close button.
        Garage.Open();
        Assert.True(Garage.Visible("Day1Highlight"));
        Assert.False(Garage.Active("CloseDailyGift"));

        // Claiming Day 1 pays 100 (500 → 600) and hides its name.
        Game.Click("Day1");
        Assert.Equal(600, Garage.Player.resouce.gold);
        Assert.False(Garage.Visible("Day1Name"));
        // Opened again, the panel has a close button, and neither Day1 nor Day2 pays. The stored
        // last and first claim dates then differ by one day.
        Game.Click("DailyGift");
        Assert.True(Garage.Visible("CloseDailyGift"));
        Game.Click("Day1");
        Game.Click("Day2");
        Assert.Equal(600, Garage.Player.resouce.gold);
        Assert.Equal(1, (Garage.Player.lastDayDailyGift.Date - Garage.Player.fistDayDailyGift.Date).Days);

        // After a restart on the same day nothing is paid and Day 2 is not highlighted.
        Play.Restart();
        Play.Wait(8);
        Assert.Equal(600, Garage.Player.resouce.gold);
        Assert.False(Garage.Visible("Day2Highlight"));
        Assert.False(Garage.Visible("Day1Name"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheLastDayGivesItsCarOnceAndTurnsToTheSecondSet(bool carOwned)
    {
        Garage.Open();
        // With the first claim six days back, Day 7 is due.
        Garage.Player.fistDayDailyGift = DateTime.Now.AddDays(-6);
        Garage.Player.lastDayDailyGift = DateTime.Now;
        if (carOwned) Garage.Player.boughtCar.Add(new GameSettings.CarUpgrade { carIndex = 1 });
        Garage.Reopen();
        Assert.True(Garage.Visible("Day7Highlight"));
        // Day 7 adds car 1 if it is missing but never a second copy, and it sets
        // overOneDailyCircle.
        Game.Click("Day7");
        Assert.Equal(new[] { 0, 1 }, Garage.Player.boughtCar.Select(c => c.carIndex));
        Assert.True(Garage.Player.overOneDailyCircle);

        // With rewardDay a day back, Day 1 is due again and pays 200.
        Garage.Player.rewardDay = DateTime.Now.AddDays(-1);
        Garage.Reopen();
        Assert.True(Garage.Visible("Day1Highlight"));
        Assert.Equal("200", Play.Shown("Day1Gold"));
    }

    [Fact]
    public void TheHourlyGiftPaysOnlyWhenDue()
    {
        Garage.Open();
        // A new player's hourly gift is four hours away, shown as 3:59:5x. Clicking it then pays
        // nothing.
        Assert.Matches(@"^3:59:5\d$", Play.Shown("HourlyCountDown"));
        Game.Click("HourlyGift");
        Assert.Equal(500, Garage.Player.resouce.gold);

        // A minute past due with currentMap 1, the gift shows CLAIM and pays 360 (500 → 860). It
        // then sets the next due time about four hours ahead.
        Garage.Player.hourlyGift = DateTime.Now.AddMinutes(-1);
        Garage.Player.currentMap = 1;
        Garage.Reopen();
        Assert.Equal("CLAIM", Play.Shown("HourlyCountDown"));
        Assert.True(Garage.Visible("HourlyHighlight"));
        Game.Click("HourlyGift");
        Assert.Equal(860, Garage.Player.resouce.gold);
        Assert.InRange((Garage.Player.hourlyGift - DateTime.Now).TotalHours, 3.9, 4);
        Play.Wait(0.1f);
        Assert.StartsWith("3:59:", Play.Shown("HourlyCountDown"));
        GameSettings.LoadPlayerData(GameSettings.SavedPlayerPath);
        Assert.Equal(860, Garage.Player.resouce.gold);
    }

    [Fact]
    public void TheStoreAnswersUnpaidAndGivesNothing()
    {
        Garage.Open();
        Game.Click("ShopButton");
        // Without PaysForTests none of the four packs pays or adds a car.
        foreach (string pack in new[] { "Buy500Gold", "Buy2000Gold", "Buy7500Gold", "Buy1000GoldSuv" }) Game.Click(pack);
        Assert.Equal(500, Garage.Player.resouce.gold);
        Assert.Single(Garage.Player.boughtCar);
    }

    [Fact]
    public void APayingStorePaysEachPackAndUnlocksTheSuvOnce()
    {
        Garage.Open();
        Garage.Reopen();
        // The finally block resets the flag even if a click throws, so later tests see a store
        // that does not pay.
        UnityPurchasing.PaysForTests = true;
        try
        {
            Game.Click("ShopButton");
            Game.Click("Buy500Gold");
            Game.Click("Buy2000Gold");
            Game.Click("Buy7500Gold");
            // The three gold packs pay 4000, 14000 and 22000: 500 + 40000 = 40500.
            Assert.Equal(500 + 4000 + 14000 + 22000, Garage.Player.resouce.gold);
            // Each SUV pack click pays 48000, so two clicks add 96000. The SUV, car 3, is added
            // once, selected, and shows its upgrades.
            Game.Click("Buy1000GoldSuv");
            Game.Click("Buy1000GoldSuv");
            Play.Wait(1.5f);
        }
        finally { UnityPurchasing.PaysForTests = false; }
        Assert.Equal(40500 + 2 * 48000, Garage.Player.resouce.gold);
        Assert.Equal(new[] { 0, 3 }, Garage.Player.boughtCar.Select(c => c.carIndex));
        Assert.Equal("suv", Play.Shown("CarName"));
        Assert.True(Garage.Visible("EnginePrice"));

        Garage.Reopen();
        // After a reopen the SUV pack is no longer offered.
        Assert.False(Garage.Active("Buy1000GoldSuv"));
    }

    [Theory]
    [InlineData(0, 0, "Engine", "+80")]
    [InlineData(0, 0, "Gun", "+60")]
    [InlineData(1, 0, "Engine", "+180")]
    public void TheAdPaysTheSmallerOfThePriceAndTheCarsCap(int car, int gold, string part, string offer)
    {
        // The offer is the smaller of the part's price and a cap for the current car. With 0 gold,
        // car 0 offers +80 for Engine and +60 for Gun; car 1 offers +180 for Engine.
        Garage.Open();
        Garage.Player.resouce.gold = gold;
        Garage.Player.boughtCar.Add(new GameSettings.CarUpgrade { carIndex = 1 });
        Garage.Player.currentCar = car;
        Garage.Reopen();
        Game.Click(part);
        Assert.Equal(offer, Play.Shown("RewardGoldText"));

        // Claiming adds the offer, hides the button and writes the gold to the save.
        Game.Click("RewardGold");
        Assert.Equal(gold + int.Parse(offer), Garage.Player.resouce.gold);
        Assert.False(Garage.Visible("RewardGold"));
        GameSettings.LoadPlayerData(GameSettings.SavedPlayerPath);
        Assert.Equal(gold + int.Parse(offer), Garage.Player.resouce.gold);
    }

    [Fact]
    public void TheTvGiftShowsWhenDueAndPaysThroughItsAd()
    {
        Garage.Open();
        Assert.False(Garage.Active("TV"));

        // With the stored day one day back and currentMap 2, the TV shows. One click pays 1800 and
        // hides it.
        Garage.Player.currentDay = DateTime.Now.AddDays(-1);
        Garage.Player.currentMap = 2;
        Garage.Reopen();
        Assert.True(Garage.Visible("TV"));
        Game.Click("TV");
        Assert.Equal(500 + 1800, Garage.Player.resouce.gold);
        Assert.Equal("2300", Play.Shown("Gold"));
        Assert.False(Garage.Active("TV"));

        string during = null;
        // During a reward ad, music and sound are both off; afterwards both are on again.
        Admob.Instance.ShowReward(() => during = GameAssets.Music.current.name + " " + GameAssets.Sound.current.name);
        Assert.Equal("MusicOff SoundOff", during);
        Assert.Equal("MusicOn", GameAssets.Music.current.name);
        Assert.Equal("SoundOn", GameAssets.Sound.current.name);

        // After a restart the same day, the TV stays hidden and the gold is unchanged.
        Play.Restart();
        Play.Wait(8);
        Assert.Equal(2300, Garage.Player.resouce.gold);
        Assert.False(Garage.Active("TV"));

        // The next day: the stored day one day back.
        Garage.Player.currentDay = Garage.Player.currentDay.AddDays(-1);
        Garage.Reopen();
        Assert.True(Garage.Visible("TV"));
    }

    [Fact]
    public void TheNativeAdShowsItsImage()
    {
        Garage.Open();
        // After the garage loads, the native ad has a texture and is showing.
        Assert.NotNull(Game.Find("NativeAdImage").GetComponent<Renderer>().material.mainTexture);
        Assert.True(UnityEngine.Object.FindObjectOfType<NativeAds>().showing);
    }
}
