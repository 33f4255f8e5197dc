using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Keeps the rewarded ad loaded for the whole game and shows an interstitial between runs.
/// </summary>
public class Admob : MonoSingleton<Admob>
{
    [SerializeField] private string _rewardId = "YOUR_ADMOB_REWARD_AD_UNIT_ID";
    [SerializeField] private string _interstitialId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

    AdmobReward _reward;
    InterstitialAd _interstitial;

    protected override void Awake()
    {
        base.Awake();
        _reward = new AdmobReward(_rewardId);
        _reward.RequestRewardVideo();
        RequestInterstitial();
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public bool IsRewardLoaded()
    {
        return _reward.IsRewardLoaded();
    }

    public void ShowReward(Action onReward)
    {
        _reward.ShowReward(onReward);
    }

    /// <summary>
    /// Shows the interstitial if one is ready and asks for the next one.
    /// </summary>
    public void GameOver()
    {
        if (_interstitial.IsLoaded())
        {
            _interstitial.Show();
        }
        RequestInterstitial();
    }

    void RequestInterstitial()
    {
        if (_interstitial != null)
        {
            _interstitial.Destroy();
        }
        _interstitial = new InterstitialAd(_interstitialId);
        _interstitial.LoadAd(new AdRequest.Builder().Build());
    }
}
