using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface to platform-specific interstitial ad client.
    internal interface IInterstitialClient
    {
        // Raised when an ad is finished loading.
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when an ad request failed.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when a click opens an overlay that covers the screen.
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when the user returned from the app after an ad click.
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when the ad click caused the user to leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates an interstitial ad.
        void CreateInterstitialAd(string adUnitId);

        // Loads a new ad.
        void LoadAd(AdRequest request);

        // Determines whether the ad has finished loading.
        bool IsLoaded();

        // Displays the interstitial on the app's screen if there is a loaded interstitial.
        // Call IsLoaded to ensure there is an interstitial to be shown.
        void ShowInterstitial();

        // Destroys the interstitial ad.
        void DestroyInterstitial();
    }
}  // namespace GoogleMobileAds.Common
