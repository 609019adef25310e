namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Type of Native ad asset to create with a NativeAdLoader.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom template for native ads.
        /// </summary>
        CustomTemplate = 0,
    }
}
