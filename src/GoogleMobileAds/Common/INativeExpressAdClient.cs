using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface to platform-specific NativeExpress ad client.
    internal interface INativeExpressAdClient
    {
        // Raised when an ad is finished loading.
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when an ad request failed.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when a click opens an overlay that covers the screen.
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when the ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when the ad click caused the user to leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a native express ad view.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize,
                                       AdPosition position);

        // Creates a native express ad view with custom start position.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

        // Loads a new ad.
        void LoadAd(AdRequest request);

        // Displays the native express ad view.
        void ShowNativeExpressAdView();

        // Hides the native express ad view.
        void HideNativeExpressAdView();

        // Destroys the native express ad view.
        void DestroyNativeExpressAdView();
    }
}  // namespace GoogleMobileAds.Common
