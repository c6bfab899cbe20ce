// Stand-in for the Google Mobile Ads mediation adapters (Vungle and Unity Ads): the extras an ad
// request carries and the consent calls, with the members the game's scripts call. The static calls
// hand on to the clients made by the factories in the game's GoogleMobileAds.Mediation; the Android
// clients keep the consent they are given, and start over when the app restarts.
using System.Collections.Generic;
using GoogleMobileAds.Api.Mediation.Vungle;
using GoogleMobileAds.Common.Mediation.UnityAds;
using GoogleMobileAds.Common.Mediation.Vungle;
using GoogleMobileAds.Mediation;
using UnityEngine;

namespace GoogleMobileAds.Api.Mediation
{
    /// <summary>Settings for one mediated ad network, sent along with an ad request.</summary>
    public abstract class MediationExtras
    {
        protected readonly Dictionary<string, string> Extras = new Dictionary<string, string>();
    }
}

namespace GoogleMobileAds.Api.Mediation.Vungle
{
    public enum VungleConsent
    {
        ACCEPTED = 1
    }

    public static class Vungle
    {
        public static void UpdateConsentStatus(VungleConsent consentStatus, string consentMessageVersion)
        {
            VungleClientFactory.VungleInstance().UpdateConsentStatus(consentStatus, consentMessageVersion);
        }
    }

    public class VungleRewardedVideoMediationExtras : MediationExtras
    {
        public void SetAllPlacements(string[] placements)
        {
            Extras["allPlacements"] = string.Join(",", placements);
        }
    }

    public class VungleInterstitialMediationExtras : MediationExtras
    {
        public void SetAllPlacements(string[] placements)
        {
            Extras["allPlacements"] = string.Join(",", placements);
        }
    }
}

namespace GoogleMobileAds.Api.Mediation.UnityAds
{
    public static class UnityAds
    {
        public static void SetGDPRConsentMetaData(bool consent)
        {
            UnityAdsClientFactory.UnityAdsInstance().SetGDPRConsentMetaData(consent);
        }
    }
}

namespace GoogleMobileAds.Common.Mediation.Vungle
{
    public interface IVungleClient
    {
        void UpdateConsentStatus(VungleConsent consentStatus, string consentMessageVersion);
    }
}

namespace GoogleMobileAds.Common.Mediation.UnityAds
{
    public interface IUnityAdsClient
    {
        void SetGDPRConsentMetaData(bool consent);
    }
}

namespace GoogleMobileAds.Android.Mediation.Vungle
{
    public class VungleClient : IVungleClient
    {
        static VungleClient()
        {
            Host.Resetting += () => Instance = new VungleClient();
        }

        public static VungleClient Instance { get; private set; } = new VungleClient();

        VungleClient()
        {
        }

        /// <summary>Not the plug-in's: the consent last given, null before any.</summary>
        public VungleConsent? ConsentStatus { get; private set; }

        /// <summary>Not the plug-in's: the consent message version given with it.</summary>
        public string ConsentMessageVersion { get; private set; }

        public void UpdateConsentStatus(VungleConsent consentStatus, string consentMessageVersion)
        {
            ConsentStatus = consentStatus;
            ConsentMessageVersion = consentMessageVersion;
            Debug.Log("Vungle consent: " + consentStatus + " (version " + consentMessageVersion + ")");
        }
    }
}

namespace GoogleMobileAds.Android.Mediation.UnityAds
{
    public class UnityAdsClient : IUnityAdsClient
    {
        static UnityAdsClient()
        {
            Host.Resetting += () => Instance = new UnityAdsClient();
        }

        public static UnityAdsClient Instance { get; private set; } = new UnityAdsClient();

        UnityAdsClient()
        {
        }

        /// <summary>Not the plug-in's: the GDPR consent last given, null before any.</summary>
        public bool? GdprConsent { get; private set; }

        public void SetGDPRConsentMetaData(bool consent)
        {
            GdprConsent = consent;
            Debug.Log("Unity Ads GDPR consent: " + consent);
        }
    }
}
