using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class TiviAds : MonoBehaviour
{
    [SerializeField] private GarageUI _ui;
    [SerializeField] private GameObject _tiviUI;

    private void Start()
    {
        InitFirstDayLoginAds();
    }

    private void InitFirstDayLoginAds()
    {
        // Returns early while the stored day is today or later, which is the case after
        // EarnFirstDayLogin has run.
        if (GameSettings.Instance.PlayerInfo.currentDay.Date >= DateTime.Now.Date) return;
        _tiviUI.SetActive(true);
    }

    /// <summary>
    /// The TV's button: the gift is paid through a rewarded ad, and the TV hides once it is.
    /// </summary>
    public void OnClickTivi()
    {
        Admob.Instance.ShowReward(() =>
        {
            EarnFirstDayLogin();
            _tiviUI.SetActive(false);
            _ui.RefreshUpgradePrices();
        });
    }

    private void EarnFirstDayLogin()
    {
        // Sets the stored day to today, so the date check above blocks further claims until tomorrow.
        GameSettings.Instance.PlayerInfo.currentDay = DateTime.Now;

        // Gold scales with the current map, for example map 2 adds 1800. Any map outside 0 to 4
        // adds nothing, but the data is still saved.
        switch (GameSettings.Instance.PlayerInfo.currentMap)
        {
            case 0:
                GameSettings.Instance.PlayerInfo.resouce.gold += 120;
                break;

            case 1:
                GameSettings.Instance.PlayerInfo.resouce.gold += 360;
                break;

            case 2:
                GameSettings.Instance.PlayerInfo.resouce.gold += 1800;
                break;

            case 3:
                GameSettings.Instance.PlayerInfo.resouce.gold += 9000;
                break;

            case 4:
                GameSettings.Instance.PlayerInfo.resouce.gold += 40000;
                break;
        }
        GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);
    }
}
