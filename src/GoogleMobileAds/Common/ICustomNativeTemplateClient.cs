using System.Collections.Generic;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Represents a client that can handle Custom Native Template Ads.
    public interface ICustomNativeTemplateClient
    {
        // Returns the identifier of the template that was received in the native custom template ad.
        string GetTemplateId();

        // Returns the image associated with the provided key in a custom native template ad.
        byte[] GetImageByteArray(string key);

        // Returns the names of all the assets that were received in this Custom Native Template ad.
        List<string> GetAvailableAssetNames();

        // Returns the string value associated with the provided key in a custom native template ad.
        string GetText(string key);

        // Triggers clicks for the view in a received ad that's associated with the given asset name.
        void PerformClick(string assetName);

        // Records an impression for a native ad.
        // This is needed for the native express ad view which only records clicks but not impressions.
        // In the future impression recording might be entirely optional.
        void RecordImpression();
    }
}
