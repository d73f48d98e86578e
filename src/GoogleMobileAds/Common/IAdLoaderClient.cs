using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface to platform-specific AdLoader client.
    internal interface IAdLoaderClient
    {
        // Raised when an ad request failed.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Raised when a custom native template ad requested through LoadAd has finished loading.
        /// </summary>
        event EventHandler<CustomNativeEventArgs>
          OnCustomNativeTemplateAdLoaded;

        // Loads a new ad.
        void LoadAd(AdRequest request);
    }
}  // namespace GoogleMobileAds.Common
