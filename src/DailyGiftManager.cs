/*
 * Decides whether a daily gift is due, fills the row of day buttons from reward data, and grants
 * the chosen reward. StartDailyGift runs the check, then the button setup, and opens the panel
 * without a close button when a gift is due. The button for the due day calls OnReward, which adds
 * gold or a car to the shared player data, moves the stored dates forward, saves, and closes the
 * panel. Three dates in the player data carry the state between sessions: the cycle start, the
 * last rewarded day, and the day of the last claim.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class DailyGiftManager : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup _panel;
    [SerializeField]
    private GarageUI _ui;
    [SerializeField]
    private CoinEffect _coin;
    [SerializeField]
    private DailyGiftData _data, _oneCircleData;
    [SerializeField]
    private GameObject _buttonClose;
    [SerializeField]
    private DailyGiftButtonUI _dailyGiftButton;
    [SerializeField]
    private DailyGiftButtonUI[] _dailyBtns;

    private string dayStr = "Day_";
    

    /// <summary>
    /// Returns whether a gift is due. InitDailyGift runs before the panel opens so the buttons
    /// already show the current state.
    /// </summary>
    public bool StartDailyGift()
    {
        bool hasGift = CheckDailyGift(out int rewardedDay);
        InitDailyGift(rewardedDay, hasGift);
        if (hasGift)
        {
            OpenDailyGift(false);
        }
        return hasGift;
    }

    /// <summary>
    /// check daily gift
    /// </summary>
    private bool CheckDailyGift(out int dayCount)
    {
        GameSettings.PlayerData player = GameSettings.Instance.PlayerInfo;

        DateTime oldtime = player.fistDayDailyGift;
        DateTime recenttime = player.lastDayDailyGift;
        DateTime daystartplay = player.rewardDay;

        // This is the number of days already rewarded in the cycle. For example, a start on the
        // 1st and a last day on the 4th give 3, so the fourth button (index 3) is the one that is
        // due.
        dayCount = (recenttime.Date - oldtime.Date).Days;

        // Only calendar dates are compared, so a claim at 23:59 makes a gift due one minute later.
        // A clock set back gives zero or negative days, and then no gift.
        TimeSpan rewardDistance = DateTime.Now.Date - daystartplay.Date;
        return rewardDistance.Days > 0;
    }

    /// <summary>
    /// init all Daily Button
    /// </summary>
    private void InitDailyGift(int rewardedDay, bool showReward)
    {
        // After a full cycle the alternate set replaces _data for the rest of this object's life.
        // OnReward reads the same field, so the reward granted matches the one shown.
        if (GameSettings.Instance.PlayerInfo.overOneDailyCircle)
        {
            _data = _oneCircleData;
        }
        int lenght = _data.Rewards.Length;
        for (int i = 0; i < lenght; i++)
        {
            // Buttons before rewardedDay are marked as already taken. The loop runs over the
            // reward count, so _dailyBtns needs at least that many entries.
            _dailyBtns[i].Init(dayStr + (i + 1), _data.Rewards[i], i<rewardedDay);
        }

        if (showReward)
        {
            // The lambda captures rewardedDay, so the claim goes to the same index the button
            // showed.
            _dailyBtns[rewardedDay].ShowReward(() => OnReward(rewardedDay));
        }
    }

    public void OnReward(int day)
    {
        GameSettings.PlayerData player = GameSettings.Instance.PlayerInfo;

        DailyGiftReward reward = _data.Rewards[day];
        switch (reward.DlRewardType)
        {
            case DLRewardType.Gold:
                player.resouce.gold += reward.goldAmount;
                // The coin animation refreshes prices when it ends. The direct call below
                // refreshes them at once, because gold has already changed.
                _coin.Collect(_dailyBtns[day].transform, 0.2f, 5, 0.1f, _ui.RefreshUpgradePrices);
                _ui.RefreshUpgradePrices();
                break;

            case DLRewardType.Car:
                // An owned car grants nothing, but the day still advances below.
                if (!IsBoughtCar(reward.carIndex))
                {
                    GameSettings.CarUpgrade car = new GameSettings.CarUpgrade();
                    car.carIndex = reward.carIndex;
                    player.boughtCar.Add(car);

                    _ui.Unlock(reward.carIndex, player.boughtCar.Count - 1);

                    MonoSingleton<AnalytiscManager>.Instance.UnlockCar(player.boughtCar.Count - 1);
                }
                break;
        }

        // Claiming the last day marks the cycle done and resets both dates to now. The next check
        // then computes dayCount 0 and starts again at day one.
        if (day == _data.Rewards.Length - 1)
        {
            player.overOneDailyCircle = true;
            player.fistDayDailyGift = DateTime.Now;
            player.lastDayDailyGift = DateTime.Now;
        }
        else
        {
            // The last day moves forward by one day rather than to today, so dayCount counts
            // claims and not calendar days, and a missed day does not skip a reward.
            player.lastDayDailyGift = player.lastDayDailyGift.AddDays(1);
        }

        player.rewardDay = DateTime.Now;

        // The save comes after every change, so the reward and the date move are stored together.
        GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);

        _dailyBtns[day].HideReward();

        CloseDailyGift();
    }

    /// <summary>
    /// Check car was Bought
    /// </summary>
    private bool IsBoughtCar(int carIndex)
    {
        List<GameSettings.CarUpgrade> cars = GameSettings.Instance.PlayerInfo.boughtCar;

        for (int i = 0; i < cars.Count; i++)
        {
            if (carIndex == cars[i].carIndex)
                return true;
        }
        return false;
    }


    /// <summary>
    /// With canClose false the close button stays hidden, and the panel only closes through
    /// OnReward.
    /// </summary>
    public void OpenDailyGift(bool canClose = true)
    {
        _panel.SetActive(true);
        _buttonClose.SetActive(canClose);
    }

    public void CloseDailyGift()
    {
        _panel.SetActive(false);
        _buttonClose.SetActive(false);
    }
}
