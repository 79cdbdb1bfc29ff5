namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a value that is used to specify an ad position.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Bottom of the screen.
        /// </summary>
        Bottom, 
    }
}
