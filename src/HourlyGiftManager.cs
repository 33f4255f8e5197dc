/*
 * Runs a repeating timed coin gift. A coroutine shows the time left until the stored claim time,
 * or "CLAIM" with a highlight once that time has passed. Claim grants coins and sets the next time
 * _hourClaim hours ahead. The amount depends only on the current map, and the next claim time
 * lives in the saved player data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HourlyGiftManager : MonoBehaviour
{
    [SerializeField]
    private GarageUI _ui;
    [SerializeField]
    private CoinEffect _coin;
    [SerializeField]
    private GameObject _highlight;
    [SerializeField]
    private Text _countDownTime, _claimValue;
    [SerializeField]
    private float _hourClaim = 4;

    private const string CLAIM = "CLAIM";

    private DateTime rewardTime;

    private bool _isClaim;

    public IEnumerator CountDownRoutine()
    {
        GameSettings.PlayerData data = GameSettings.Instance.PlayerInfo;
        DisplayValue(CoinEarn(data.currentMap));
        rewardTime = data.hourlyGift;
     
        while (true)
        {
            // This is recomputed every frame, so the text updates without any event.
            TimeSpan count = rewardTime - System.DateTime.Now;          

            if (count.TotalSeconds <= 0)
            {
                _highlight.SetActive(true);
                _countDownTime.text = CLAIM;
            }
            else
            {
                _highlight.SetActive(false);
                // Fields are printed without padding and days are dropped, so 1 hour 5 minutes 3
                // seconds shows as "1:5:3".
                _countDownTime.text = string.Format("{0}:{1}:{2}", count.Hours,  count.Minutes, count.Seconds);
            }
            yield return null;
        }
    }

    public void Claim()
    {
        // The flag blocks a second entry while a claim is in progress and is cleared at the end of
        // the method.
        if (_isClaim)
            return;
        _isClaim = true;

        GameSettings.PlayerData data = GameSettings.Instance.PlayerInfo;
        rewardTime = data.hourlyGift;
        TimeSpan count = rewardTime - System.DateTime.Now;
        // Before the claim time nothing is granted or saved, and only the value shown is
        // refreshed.
        if (count.TotalSeconds <= 0)
        {
            int coinEarn = CoinEarn(data.currentMap);
            data.hourlyGift = System.DateTime.Now.AddHours(_hourClaim);
            data.resouce.gold += coinEarn;
            
            rewardTime = data.hourlyGift;
            GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);
            _coin.Collect(_highlight.transform, 0.2f, 10, 0.1f, _ui.RefreshUpgradePrices);
  
        }
        
        DisplayValue(CoinEarn(data.currentMap));
        _isClaim = false;
    }

    private void DisplayValue(int value)
    {
        _claimValue.text = "$" + value;
    }

    private int CoinEarn(int currentMap)
    {
        // Integer arithmetic, multiplying before dividing. For example, map 0 gives 1 * 600 * 30 /
        // 100 = 180, and map 2 gives 540.
        return (currentMap + 1) * 600 * 30 / 100;
    }
}
