/*
 * Each frame, shows the child object named WinDiamonds only while the rewarded video ad taken from
 * AdmobManager at start reports it is loaded, and hides it otherwise.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class EnableDisableWinDiamonds : MonoBehaviour 
{
    private GameObject winDiamonds;

    private RewardBasedVideoAd rewardedVideo;

    private void Start()
    {
        // Find with a plain name looks only at direct children of this object.
        winDiamonds = GetComponent<Transform>().Find("WinDiamonds").gameObject;
        rewardedVideo = AdmobManager.Instance.RewardedVideo;
    }

    private void Update()
    {
        if (rewardedVideo.IsLoaded())
            winDiamonds.SetActive(true);
        else
            winDiamonds.SetActive(false);
    }
}
