namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Defines a listener used by the mobile ads interstitial and banner client.
    /// </summary>
    internal interface IAdListener
    {
        /// <summary>
        /// Called from the client when an ad is received.
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// Called from the client when an ad has failed.
        /// </summary>
        void FireAdFailedToLoad(string message);

        /// <summary>
        /// Called from the client when an ad is opened in full screen.
        /// </summary>
        void FireAdOpened();

        /// <summary>
        /// Called from the client when the full screen ad is closing.
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// Called from the client when an ad is closed in full screen.
        /// </summary>
        void FireAdClosed();

        /// <summary>
        /// Called from the client when an ad click starts an intent.
        /// </summary>
        void FireAdLeftApplication();
    }
}
