namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// <summary>
    /// Defines methods for creating a fullscreen interstitial ad.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        /// <summary>
        /// Creates an interstitial ad.
        /// </summary>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>
        /// Loads an ad.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Determines whether the interstitial ad has loaded.
        /// </summary>
        bool IsLoaded();

        /// <summary>
        /// Shows the interstitial ad.
        /// </summary>
        void ShowInterstitial();

        /// <summary>
        /// Destroys the interstitial ad.
        /// </summary>
        void DestroyInterstitial();
    }
}
