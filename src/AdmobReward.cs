/*
 * Wraps the shared rewarded-video ad. The constructor hooks handlers to its events and keeps the
 * ad unit id. ShowReward stores a callback and then either shows a loaded ad or starts a load. The
 * rewarded event runs that callback once and clears it. A new load is requested after each failed
 * load and each time an ad opens, so the next ad loads while the current one plays. Music pauses
 * when playback starts and resumes when the ad closes.
 */
using System;
using GoogleMobileAds.Api;

public class AdmobReward
{
    readonly RewardBasedVideoAd _reward;
    readonly string _adsId;

    Action _onReward;

    public AdmobReward(string adsId)
    {
        _reward = RewardBasedVideoAd.Instance;

        _reward.OnAdLoaded += HandleRewardBasedVideoLoaded;
        _reward.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        _reward.OnAdOpening += HandleRewardBasedVideoOpened;
        _reward.OnAdStarted += HandleRewardBasedVideoStarted;
        _reward.OnAdRewarded += HandleRewardBasedVideoRewarded;
        _reward.OnAdClosed += HandleRewardBasedVideoClosed;
        _reward.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        _adsId = adsId;
    }

    public bool IsRewardLoaded()
    {
        return _reward.IsLoaded();
    }

    public void ShowReward(Action onReward)
    {
        _onReward = onReward;
        // With no ad ready this only starts a load, and the loaded handler does not show it, so
        // the stored callback waits for a later ShowReward.
        if (_reward.IsLoaded()) _reward.Show();
        else RequestRewardVideo();
    }

    public void RequestRewardVideo()
    {
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the rewarded video ad with the request.
        _reward.LoadAd(request, _adsId);
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        RequestRewardVideo();
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        RequestRewardVideo();
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoSingleton<SoundManager>.Instance.PauseMusic();
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoSingleton<SoundManager>.Instance.UnpauseMusic();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        if (_onReward != null)
        {
            _onReward();
            _onReward = null;
        }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }
}
