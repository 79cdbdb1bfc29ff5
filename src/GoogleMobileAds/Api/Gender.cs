namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a value that is used to specify a gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender is not specified.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male
        /// </summary>
        Male, 

        /// <summary>
        /// Female
        /// </summary>
        Female,
    }
}
