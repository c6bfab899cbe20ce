using GoogleMobileAds.Android.Mediation.UnityAds;
using GoogleMobileAds.Common.Mediation.UnityAds;

namespace GoogleMobileAds.Mediation
{
    /// <summary>
    /// A factory for creating <see cref="IUnityAdsClient"/> instances.
    /// </summary>
    public class UnityAdsClientFactory
    {
        /// <summary>
        /// Creates an <see cref="IUnityAdsClient"/> instance.
        /// </summary>
        public static IUnityAdsClient UnityAdsInstance()
        {
            // Returns the Android mediation client's Instance, typed as the common interface.
            return UnityAdsClient.Instance;
        }
    }
}
