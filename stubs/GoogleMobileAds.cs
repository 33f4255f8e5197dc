// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api), an ad service that can't run
// here. A load succeeds at once and raises its events; showing a rewarded ad raises opening,
// started, rewarded and closed; a native ad hands over one blank texture.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class Reward : EventArgs
    {
    }

    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        bool _loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public bool IsLoaded() => _loaded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            // Loading never waits or fails here: OnAdLoaded is raised inside this call and
            // OnAdFailedToLoad is never raised, while the real plugin answers later from the
            // network.
            _loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (!_loaded) return;
            _loaded = false;
            Debug.Log("Ad: rewarded video shown");
            // All four events fire one after another inside Show, with a Reward that carries no
            // type or amount.
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd
    {
        bool _loaded;
        public InterstitialAd(string adUnitId) { }
        public bool IsLoaded() => _loaded;

        public void LoadAd(AdRequest request) => _loaded = true;

        public void Show()
        {
            if (!_loaded) return;
            _loaded = false;
            Debug.Log("Ad: interstitial shown");
        }

        public void Destroy() => _loaded = false;
    }

    public class UnifiedNativeAd
    {
        readonly List<Texture2D> _images = new List<Texture2D> { new Texture2D(1, 1) };
        public List<Texture2D> GetImageTextures() => _images;
        /// <summary>
        /// Registers nothing and always reports success.
        /// </summary>
        public bool RegisterImageGameObjects(List<GameObject> gameObjects) => true;
    }

    public class UnifiedNativeAdEventArgs : EventArgs { public UnifiedNativeAd nativeAd; }

    public class AdLoader
    {
        public event EventHandler<UnifiedNativeAdEventArgs> OnUnifiedNativeAdLoaded;
        public class Builder
        {
            public Builder(string adUnitId) { }
            public Builder ForUnifiedNativeAd() => this;
            public AdLoader Build() => new AdLoader();
        }

        /// <summary>
        /// Raises the loaded event inside this call with a fresh ad each time, where the real
        /// loader answers later.
        /// </summary>
        public void LoadAd(AdRequest request) =>
            OnUnifiedNativeAdLoaded?.Invoke(this, new UnifiedNativeAdEventArgs { nativeAd = new UnifiedNativeAd() });
    }
}
