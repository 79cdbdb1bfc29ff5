namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// <summary>
    /// Defines methods for creating a banner ad.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        /// <summary>
        /// Creates a banner ad.
        /// </summary>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Loads an ad.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows the banner ad.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hides the banner ad.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destroys the banner ad.
        /// </summary>
        void DestroyBannerView();
    }
}
