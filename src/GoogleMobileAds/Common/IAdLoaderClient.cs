using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Represents a client that can load NativeAds.
    public interface IAdLoaderClient
    {

        /// <summary>
        /// A load's outcome reaches callers only through these events, because LoadAd returns
        /// nothing.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads a new native ad.
        void LoadAd(AdRequest request);
    }
}
