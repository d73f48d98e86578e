using System.Collections.Generic;
using UnityEngine;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface to platform-specific custom native template ad client.
    internal interface ICustomNativeTemplateClient
    {
        // Returns the templateId
        string GetTemplateId();

        // Returns the image bytes of the custom native asset with the given key.
        byte[] GetImageByteArray(string key);

        // Returns a string representing the list of available asset names in a custom native ad.
        List<string> GetAvailableAssetNames();

        // Returns the text of the custom native asset with the given key.
        string GetText(string key);

        /// <summary>
        /// Reports a user click on the custom native asset with the given name.
        /// </summary>
        void PerformClick(string assetName);

        /// <summary>
        /// Reports that the custom native ad was shown to the user.
        /// </summary>
        void RecordImpression();
    }
}  // namespace GoogleMobileAds.Common
