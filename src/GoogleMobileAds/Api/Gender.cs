namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender values used for AdRequest.Gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender value not known.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male gender value.
        /// </summary>
        Male,

        /// <summary>
        /// Female gender value.
        /// </summary>
        Female,
    }
}
