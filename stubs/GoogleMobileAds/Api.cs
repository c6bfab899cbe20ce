// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): banners, interstitials and
// rewarded videos, with the members the game's scripts call. No ad service is reached: an ad loads
// at once when asked for, and showing one only logs it (a rewarded video also plays through and
// rewards the user at once).
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api.Mediation;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("Mobile Ads initialized");
        }

        /// <summary>Only iOS pauses the app while an ad is shown; on the Android phone this does nothing.</summary>
        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }
    }

    public class AdRequest
    {
        readonly List<MediationExtras> mediationExtras;

        AdRequest(List<MediationExtras> mediationExtras)
        {
            this.mediationExtras = mediationExtras;
        }

        public class Builder
        {
            readonly List<MediationExtras> mediationExtras = new List<MediationExtras>();

            public Builder AddMediationExtras(MediationExtras extras)
            {
                mediationExtras.Add(extras);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(new List<MediationExtras>(mediationExtras));
            }
        }
    }

    public class AdSize
    {
        /// <summary>As wide as the screen, with the height the screen calls for.</summary>
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public void Show()
        {
            Debug.Log(loaded ? "Banner shown (" + adUnitId + ")" : "Banner shown, no ad loaded yet (" + adUnitId + ")");
        }

        public void Hide()
        {
            Debug.Log("Banner hidden (" + adUnitId + ")");
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                Debug.Log("Interstitial not loaded, nothing shown (" + adUnitId + ")");
                return;
            }
            loaded = false;
            Debug.Log("Interstitial shown (" + adUnitId + ")");
        }
    }

    /// <summary>One shared rewarded video for the whole app; a fresh one after the app restarts.</summary>
    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance = new RewardBasedVideoAd();

        static RewardBasedVideoAd()
        {
            Host.Resetting += () => instance = new RewardBasedVideoAd();
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        // The stand-in always has an ad, so a load never fails, and the user never taps through
        // an ad to leave the app: these two are never raised.
#pragma warning disable CS0067
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Plays the video through at once: opening, started, rewarded, closed, in that order.</summary>
        public void Show()
        {
            if (!loaded)
            {
                Debug.Log("Rewarded video not loaded, nothing shown");
                return;
            }
            // Cleared first, so that a handler of OnAdClosed can load the next video.
            loaded = false;
            Debug.Log("Rewarded video shown");
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
