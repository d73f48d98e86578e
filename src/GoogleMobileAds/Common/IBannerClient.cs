using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface to platform-specific banner ad client.
    internal interface IBannerClient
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

        // Creates a banner ad.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a banner with custom start position.
        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        // Loads a new ad.
        void LoadAd(AdRequest request);

        // Displays the banner.
        void ShowBannerView();

        // Hides a banner from the view.
        void HideBannerView();

        // Destroys the banner.
        void DestroyBannerView();
    }
}  // namespace GoogleMobileAds.Common
