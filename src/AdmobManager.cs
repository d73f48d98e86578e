using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Kept across scenes: keeps a rewarded video loaded, pays its reward in diamonds, and shows an
/// interstitial when one is requested.
/// </summary>
public class AdmobManager : MonoBehaviour
{
    public static AdmobManager Instance { get; private set; }

    public string rewardedVideoUnitId;
    public string interstitialUnitId;

    // Set in Awake, because EnableDisableWinDiamonds reads it in Start.
    public RewardBasedVideoAd RewardedVideo { get; private set; }

    private InterstitialAd interstitial;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        RewardedVideo = RewardBasedVideoAd.Instance;
        RewardedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        RewardedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    void Start()
    {
        RequestRewardedVideo();
    }

    void RequestRewardedVideo()
    {
        RewardedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedVideoUnitId);
    }

    public void ShowRewardedVideo()
    {
        if (RewardedVideo.IsLoaded())
        {
            RewardedVideo.Show();
        }
    }

    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        SaveAndLoadManager.Instance.Diamonds += (int)args.Amount;
    }

    // The next video is loaded as soon as one closes.
    void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardedVideo();
    }

    public void RequestInterstitial()
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(interstitialUnitId);
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        interstitial.Show();
    }
}
