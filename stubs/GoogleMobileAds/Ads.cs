// Stand-in for the Google Mobile Ads SDK. There is no ad network: a load completes at once, Show
// raises opening, for a rewarded video the reward set here, then closed, and the ad is no longer
// loaded. Each step is logged.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;

        // What the network would hand over, and whether it has an ad to give.
        public Reward NextReward = new Reward { Type = "Diamonds", Amount = 20 };
        public bool Fill = true;

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RewardBasedVideoAd();
                }
                return instance;
            }
        }

        // A new start of the game (Engine.Reset) gets a new ad client.
        internal static void Forget() { instance = null; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            UnityEngine.Debug.Log("Ads: rewarded video requested (" + adUnitId + ")");
            loaded = Fill;
            if (Fill)
            {
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            }
            else if (OnAdFailedToLoad != null)
            {
                OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            }
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            UnityEngine.Debug.Log("Ads: rewarded video shown, reward " + NextReward.Amount + " " + NextReward.Type);
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdRewarded != null) OnAdRewarded(this, NextReward);
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd
    {
        string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// The request is ignored, and with no Fill setting, as the rewarded video has, every load
        /// succeeds. OnAdFailedToLoad is therefore never raised here, whereas the real SDK can fail
        /// to load an ad.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            UnityEngine.Debug.Log("Ads: interstitial requested (" + adUnitId + ")");
            loaded = true;
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            UnityEngine.Debug.Log("Ads: interstitial shown");
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only clears the loaded flag and leaves handlers attached, whereas the real Destroy frees
        /// the ad.
        /// </summary>
        public void Destroy() { loaded = false; }
    }
}
