/*
 * Keeps one ad manager alive across scenes. Awake starts the Facebook SDK and Start starts Google
 * Mobile Ads, which then requests a banner, an interstitial and a rewarded video. The banner is
 * hidden as soon as it loads and appears only through showBanner. Interstitials are throttled by
 * timecallshowinter, which settimeshowad and a granted reward also move, and every shown
 * interstitial triggers the next request. Rewarded video reloads after each close, and its reward
 * invokes the UnityEvent last passed to ShowAd. isremoveads, read from PlayerPrefs, gates
 * interstitial requests and shows and banner show/hide calls, but not rewarded video.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation.Vungle;
using Facebook.Unity;

public class ShowAds : MonoBehaviour
{
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    static ShowAds mInstance;

    /// <summary>
    /// Falls back to searching the loaded scenes when Awake has not yet recorded an instance;
    /// yields null if no ShowAds exists.
    /// </summary>
    public static ShowAds Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType(typeof(ShowAds)) as ShowAds;
            }
            return mInstance;
        }
    }

    public bool isremoveads;
    /// <summary>
    /// Time.time of the last interstitial attempt or granted reward; ShowInterstitial waits
    /// GlobalVariable.timerad seconds from it, and a negative value disables the wait.
    /// </summary>
    private float timecallshowinter;
    /// <summary>
    /// Setting a negative time, e.g. -1, makes the next ShowInterstitial skip the throttle check
    /// entirely.
    /// </summary>
    public void settimeshowad(float time)
    {
        timecallshowinter = time;
    }
    private void Awake()
    {
        // A second copy, such as one from reloading the first scene, destroys itself so the
        // handlers are never registered twice. Instance may already have found this very object.
        if (mInstance && mInstance != this)
        {
            Destroy(gameObject);
            return;

        }
        else
        {
            mInstance = this;
            // Only a stored value of 1 removes ads; a missing key reads as 0, so ads stay on.
            isremoveads = PlayerPrefs.GetInt("RemoveAds", 0) == 1 ? true : false;
            DontDestroyOnLoad(gameObject);
            // Starting the clock here blocks interstitials for the first GlobalVariable.timerad
            // seconds after launch.
            timecallshowinter = Time.time;
            if (!FB.IsInitialized)
            {
                // Initialize the Facebook SDK
                FB.Init(OnInitComplete, OnHideUnity);
            }
            else
            {
                // Already initialized, signal an app activation App Event
                FB.ActivateApp();                
            }
        }       
    }
    /// <summary>
    /// Fires with false when the app returns to the foreground, so every resume tries an
    /// interstitial, still subject to the throttle.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        if (!isPaused)
        {
            ShowInterstitial();
        }        
    }
    private void OnInitComplete()
    {
    }

    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("OnHideUnity");
    }

    /// <summary>
    /// Consent for the Vungle and Unity Ads mediation adapters is set before MobileAds.Initialize,
    /// and the three ad requests only follow initialization.
    /// </summary>
    public void SetAdmobGoogle()
    {
        GoogleMobileAds.Api.Mediation.Vungle.Vungle.UpdateConsentStatus(GoogleMobileAds.Api.Mediation.Vungle.VungleConsent.ACCEPTED, "1.0.0");
        GoogleMobileAds.Api.Mediation.UnityAds.UnityAds.SetGDPRConsentMetaData(true);
        string appID = "YOUR_ADMOB_APP_ID";
        MobileAds.SetiOSAppPauseOnBackground(true);
        MobileAds.Initialize(appID);
        RequestBanner();
        RequestInterstitial();
        RequestRewardVideoAds();
    }

    void Start()
    {
        SetAdmobGoogle();
    }

    void Update()
    {
     
    }

    /// <summary>
    /// Not gated by isremoveads, so a banner is still loaded; each call replaces bannerView with a
    /// new view.
    /// </summary>
    private void RequestBanner()
    {
        bannerView = new BannerView(GlobalVariable.adUnitID, AdSize.SmartBanner, AdPosition.Bottom);
        bannerView.OnAdLoaded += HandleAdLoaded;
        AdRequest request = new AdRequest.Builder().Build();

        bannerView.LoadAd(request);
    }

    /// <summary>
    /// Each call creates a new InterstitialAd and attaches the loaded handler to that object,
    /// replacing the previous one in the field.
    /// </summary>
    public void RequestInterstitial()
    {
        if (!isremoveads)
        {
            // Create and load an interstitial ad.
            VungleInterstitialMediationExtras extras = new VungleInterstitialMediationExtras();
            extras.SetAllPlacements(new string[] { "VUNGLE_INTERSTITIAL_PLACEMENT_ID" });

            AdRequest request = new AdRequest.Builder()
                .AddMediationExtras(extras)
            .Build();
            interstitial = new InterstitialAd(GlobalVariable.interadmob);
            interstitial.OnAdLoaded += HandleInterstitialLoaded;
            interstitial.LoadAd(request);
        }
    }
    public void RequestRewardVideoAds()
    {
        // RewardBasedVideoAd.Instance is a single shared object, so handlers added on every call
        // would stack and fire the reward callback several times per reward; the flag limits
        // registration to the first call.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedEventHandlersSet = true;
            rewardBasedVideo.OnAdClosed += HandleAdCloseVideoRewarded;
            rewardBasedVideo.OnAdFailedToLoad += HandleAdFailedToLoadVideoRewarded;
            rewardBasedVideo.OnAdLeavingApplication += HandleAdLeavingApplicationVideoRewarded;
            rewardBasedVideo.OnAdLoaded += HandleAdLoadedVideoRewarded;
            rewardBasedVideo.OnAdOpening += HandleAdOpeningVideoRewarded;
            rewardBasedVideo.OnAdStarted += HandleAdStartedVideoRewarded;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

        }

		VungleRewardedVideoMediationExtras extras = new VungleRewardedVideoMediationExtras();
		extras.SetAllPlacements(new string[] { "VUNGLE_REWARDED_PLACEMENT_ID" });

		// Request a rewarded video ad.
		AdRequest request = new AdRequest.Builder()
            .AddMediationExtras(extras)
			.Build();
        rewardBasedVideo.LoadAd(request, GlobalVariable.rewardedvideo);
    }

    private void HandleAdFailedToLoadVideoRewarded(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log(e.Message + " HandleAdFailedToLoadVideoRewarded " + sender.ToString());
    }
    private void HandleAdOpeningVideoRewarded(object sender, EventArgs e)
    {
        Debug.Log("HandleAdOpeningVideoRewarded");
    }
    private void HandleAdStartedVideoRewarded(object sender, EventArgs e)
    {
        Debug.Log("HandleAdStartedVideoRewarded");
    }
    private void HandleAdLoadedVideoRewarded(object sender, EventArgs e)
    {
        Debug.Log("HandleAdLoadedVideoRewarded");
    }

    private void HandleAdLeavingApplicationVideoRewarded(object sender, EventArgs e)
    {
        Debug.Log("HandleAdLeavingApplicationVideoRewarded");
    }
    /// <summary>
    /// Loads the next rewarded video as soon as one closes, so a later ShowAd call normally finds
    /// one ready.
    /// </summary>
    private void HandleAdCloseVideoRewarded(object sender, EventArgs e)
    {

		VungleRewardedVideoMediationExtras extras = new VungleRewardedVideoMediationExtras();
		extras.SetAllPlacements(new string[] { "VUNGLE_REWARDED_PLACEMENT_ID" });

		// Request a rewarded video ad.
		AdRequest request = new AdRequest.Builder()
            .AddMediationExtras(extras)
			.Build();
        rewardBasedVideo.LoadAd(request, GlobalVariable.rewardedvideo);
        Debug.Log("HandleAdCloseVideoRewarded");

    }
    bool rewardBasedEventHandlersSet;
    private void HandleRewardBasedVideoRewarded(object sender, Reward e)
    {
        Debug.Log("HandleRewardBasedVideoRewarded");
        // Restarting the interstitial clock keeps an interstitial from appearing right after a
        // rewarded video pays out.
        timecallshowinter = Time.time;
        onSuccessEvent.Invoke();

    }
    UnityEvent onSuccessEvent;
    /// <summary>
    /// The callback runs only when the ad reports a reward. If no video is loaded, this call just
    /// starts a load and invokes nothing, so the caller must ask again later.
    /// </summary>
    public void ShowAd(UnityEvent onSuccessEvent)
    {
        this.onSuccessEvent = onSuccessEvent;
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
            // The same four-entry payload is sent under four event names; any exception from
            // tracking is caught here and never reaches the caller.
            try
            {
                Dictionary<string, string> eventValue = new Dictionary<string, string>();

                eventValue.Add("af_content_id", "1");
                eventValue.Add("af_content_type", "category_rewardedvideo");
                eventValue.Add("af_currency", "USD");
                eventValue.Add("af_quantity", "1");
                AppsFlyer.trackRichEvent("ad_watched_monetized_admob", eventValue);
                AppsFlyer.trackRichEvent("ad_watched_monetized_vungle", eventValue);
                AppsFlyer.trackRichEvent("ad_watched_monetized_unityads", eventValue);
                AppsFlyer.trackRichEvent("ad_watched_monetized_fan", eventValue);               
            }
            catch (Exception ec) { }
            return;
        }
		else
		{
			VungleRewardedVideoMediationExtras extras = new VungleRewardedVideoMediationExtras();
			extras.SetAllPlacements(new string[] { "VUNGLE_REWARDED_PLACEMENT_ID" });

			// Request a rewarded video ad.
			AdRequest request = new AdRequest.Builder()
				.AddMediationExtras(extras)
				.Build();
			rewardBasedVideo.LoadAd(request, GlobalVariable.rewardedvideo);
		}
    }


    public void ShowInterstitial()
    {
        if (!isremoveads)
        {
            // Example with timerad 30: last attempt at 100, call at 120 gives 20 < 30 and returns;
            // a call at 135 gives 35 and proceeds.
            if (timecallshowinter >= 0 && (Time.time - timecallshowinter) < GlobalVariable.timerad)
            {
                return;
            }
            // The clock restarts before the loaded check, so an attempt with nothing ready also
            // starts a new wait.
            timecallshowinter = Time.time;            
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                // Requests the replacement immediately so the next allowed show has a fresh ad.
                RequestInterstitial();
                try
                {
                    Dictionary<string, string> eventValue = new Dictionary<string, string>();

                    eventValue.Add("af_content_id", "2");
                    eventValue.Add("af_content_type", "category_interstitial");
                    eventValue.Add("af_currency", "USD");
                    eventValue.Add("af_quantity", "1");
                    AppsFlyer.trackRichEvent("ad_watched_monetized_admob", eventValue);
                    AppsFlyer.trackRichEvent("ad_watched_monetized_vungle", eventValue);
                    AppsFlyer.trackRichEvent("ad_watched_monetized_unityads", eventValue);
                    AppsFlyer.trackRichEvent("ad_watched_monetized_fan", eventValue);
                }
                catch (Exception ec) { }
                return;
            }
            else
            {
                print("Interstitial is not ready yet.");
            }
            // Reached only when nothing was loaded; starts a new load for the next attempt.
            RequestInterstitial();
        }
    }
   
    public void hideBanner()
    {
        if (!isremoveads)
        {
            if (bannerView != null)
            {
                bannerView.Hide();
            }
        }

    }

    public void showBanner()
    {
        if (!isremoveads)
        {
            if (bannerView != null)
            {

                bannerView.Show();
            }
        }
    }

    /// <summary>
    /// Hiding on load means the banner stays off screen until showBanner is called.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        hideBanner();
        print("HandleAdLoaded event received.");
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }
}
