// Stand-in for the game's ad service (banner, interstitial and rewarded ads over Google Mobile
// Ads): ads are "shown" by a log line; a rewarded ad completes a moment after it is asked for.
using System;
using UnityEngine;

public class GPAdsManager : MonoBehaviour
{
    public enum RewardType
    {
        Normal,
        Gold,
        Guess,
        GoldBox
    }

    public enum InterstitialType
    {
        Normal,
        ColoringConpleted
    }

    public enum RewardLoadedType
    {
        Normal,
        GoldReward,
        GuessReward
    }

    public static GPAdsManager instance;

    // What the last rewarded ad was for.
    public static RewardType rewardType;

    static bool rewardUnavailable;

    // Set only by tests: no rewarded ad is ready while true; setting it back to false "loads" one
    // (OnRewardLoaded).
    public static bool RewardUnavailable
    {
        get { return rewardUnavailable; }
        set
        {
            rewardUnavailable = value;
            if (!value && instance != null && instance.OnRewardLoaded != null)
            {
                instance.OnRewardLoaded();
            }
        }
    }

    public event Action OnBannerShow;
    public event Action<RewardType> OnWatchRewardedCompleted;
    public event Action OnCloseRewardVideo;
    public event Action OnRewardLoaded;

    public RewardLoadedType rewardLoadedType;
    public InterstitialType interstitialType;

    RewardType watching;

    void Awake()
    {
        instance = this;
    }

    public void ShowBanner()
    {
        Debug.Log("Ads: banner shown");
        if (OnBannerShow != null)
        {
            OnBannerShow();
        }
    }

    public void DestoryBanner()
    {
        Debug.Log("Ads: banner removed");
    }

    public bool IsAviableInterstitial()
    {
        return true;
    }

    public void ShowInterstitial(InterstitialType type)
    {
        Debug.Log("Ads: interstitial shown (" + type + ")");
    }

    public bool IsAvailableRewardVideo()
    {
        return !rewardUnavailable;
    }

    public void AutoPlayRewardVideo(bool autoPlay)
    {
        Debug.Log("Ads: auto-play rewarded video " + autoPlay);
    }

    // The ad "plays" for half a second; then the reward, then the close.
    public void ShowRewarded(RewardType type)
    {
        if (rewardUnavailable)
        {
            Debug.Log("Ads: no rewarded video ready");
            return;
        }
        rewardType = type;
        watching = type;
        Debug.Log("Ads: rewarded video shown (" + type + ")");
        Invoke("FinishRewarded", 0.5f);
    }

    void FinishRewarded()
    {
        Debug.Log("Ads: rewarded video watched (" + watching + ")");
        if (OnWatchRewardedCompleted != null)
        {
            OnWatchRewardedCompleted(watching);
        }
        if (OnCloseRewardVideo != null)
        {
            OnCloseRewardVideo();
        }
    }
}
