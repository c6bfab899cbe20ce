using GoogleMobileAds.Android.Mediation.Vungle;
using GoogleMobileAds.Common.Mediation.Vungle;

namespace GoogleMobileAds.Mediation
{
    /// <summary>
    /// A factory for creating <see cref="IVungleClient"/> instances.
    /// </summary>
    public class VungleClientFactory
    {
        /// <summary>
        /// Creates a Vungle client instance.
        /// </summary>
        /// <returns>The Vungle client instance</returns>
        public static IVungleClient VungleInstance()
        {
            // Returns the Android mediation client's Instance, exposed through the common
            // IVungleClient interface.
            return VungleClient.Instance;
        }
    }
}
