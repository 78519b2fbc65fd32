// Stand-in for the Google Mobile Ads Unity plugin, legacy API (GoogleMobileAds.Api): MobileAds, AdRequest,
// RewardBasedVideoAd, InterstitialAd, Reward, AdFailedToLoadEventArgs. A requested ad loads on the next frame
// (or fails to, with Settings ADS_NO_FILL=1); Show raises OnAdRewarded (rewarded ads) and OnAdClosed on the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Only logs the app ID here, whereas the plugin starts the Mobile Ads SDK.
        /// </summary>
        public static void Initialize(string appId) { Console.WriteLine("[Ads] initialized " + appId); }

        /// <summary>
        /// Empty here; in the plugin this sets whether an iOS app pauses while a full-screen ad
        /// shows.
        /// </summary>
        public static void SetiOSAppPauseOnBackground(bool pause) { }
    }

    public class AdRequest
    {
        private AdRequest() { }

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// Has no Type or Amount here, unlike the plugin's Reward.
    /// </summary>
    public class Reward : EventArgs
    {
    }

    /// <summary>The load/show cycle shared by both ad kinds.</summary>
    public abstract class AdBase
    {
        private bool loaded;
        protected bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        protected string AdUnitId { get; set; }

        public bool IsLoaded() { return loaded; }

        protected void RequestLoad()
        {
            if (destroyed)
                return;
            EngineLoop.NextFrame(() =>
            {
                if (destroyed)
                    return;
                if (Settings.Get("ADS_NO_FILL", "0") == "1")
                {
                    if (OnAdFailedToLoad != null)
                        OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                    return;
                }
                loaded = true;
                if (OnAdLoaded != null)
                    OnAdLoaded(this, EventArgs.Empty);
            });
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Console.WriteLine("[Ads] showing " + GetType().Name + " " + AdUnitId);
            EngineLoop.NextFrame(() =>
            {
                Rewarded();
                if (OnAdClosed != null)
                    OnAdClosed(this, EventArgs.Empty);
            });
        }

        protected virtual void Rewarded() { }
    }

    public class InterstitialAd : AdBase
    {
        public InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }

        /// <summary>
        /// The request is ignored here, unlike the plugin, which sends its targeting with the load.
        /// </summary>
        public void LoadAd(AdRequest request) { RequestLoad(); }

        public void Destroy() { destroyed = true; }
    }

    public class RewardBasedVideoAd : AdBase
    {
        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

        private RewardBasedVideoAd() { }

        public static RewardBasedVideoAd Instance { get { return instance; } }

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            AdUnitId = adUnitId;
            RequestLoad();
        }

        protected override void Rewarded()
        {
            if (OnAdRewarded != null)
                OnAdRewarded(this, new Reward());
        }
    }
}
