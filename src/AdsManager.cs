/*
 * Shows AdMob ads: a rewarded video whose reward depends on why it was shown, and a full-screen
 * interstitial before leaving a level. Lives across scenes like DataManager. Both ads are loaded
 * ahead and loaded again after each show.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    private static AdsManager _instance;

    public static AdsManager Instance
    {
        get { return _instance; }
    }

    // AdMob's sample unit ids.
    private const string videoAdUnitId = "ca-app-pub-3940256099942544/5224354917";
    private const string interstitialAdUnitId = "ca-app-pub-3940256099942544/1033173712";

    private RewardBasedVideoAd rewardBasedVideo;
    private InterstitialAd interstitial;

    private VideoAdsType currentVideoAdsType;
    private bool isRewarded;
    private Action onInterstitialClosed;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<AdsManager>();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleVideoClosed;
        RequestVideo();
        RequestInterstitial();
    }

    /// <summary>
    /// The video ad is one object for the whole app, so its handlers leave with this manager.
    /// </summary>
    void OnDestroy()
    {
        if (rewardBasedVideo != null)
        {
            rewardBasedVideo.OnAdRewarded -= HandleVideoRewarded;
            rewardBasedVideo.OnAdClosed -= HandleVideoClosed;
        }
    }

    void RequestVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), videoAdUnitId);
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialAdUnitId);
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    #region Video

    /// <summary>
    /// Plays a rewarded video; when it closes, the reward for type is given if it was watched
    /// to the end. With no video loaded it counts as not watched.
    /// </summary>
    public void ShowVideoAds(VideoAdsType type)
    {
        currentVideoAdsType = type;
        isRewarded = false;
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            RequestVideo();
            OnVideoFinished();
        }
    }

    void HandleVideoRewarded(object sender, Reward args)
    {
        isRewarded = true;
    }

    void HandleVideoClosed(object sender, EventArgs args)
    {
        RequestVideo();
        OnVideoFinished();
    }

    void OnVideoFinished()
    {
        switch (currentVideoAdsType)
        {
            case VideoAdsType.reborn:
                // The reborn countdown was stopped before the video, so a video not watched
                // ends the level as the countdown would have.
                if (isRewarded)
                {
                    GamePlayController.Instance.OnReborn();
                }
                else
                {
                    GamePlayController.Instance.SetGameOver();
                }
                break;
            case VideoAdsType.doubleReward:
                if (isRewarded)
                {
                    int gold = GamePlayController.Instance.VideoAdsRewardGold;
                    DataManager.Instance.AddPlayerGold(gold);
                    DataManager.Instance.AddPlayerExp(GamePlayController.Instance.VideoAdsRewardExp);
                    UIGamePlayController.Instance.ReUpdateGoldAfterVideoAds(gold);
                    UIGamePlayController.Instance.ReUpdateExpAfterVideoAds();
                }
                break;
            case VideoAdsType.openCopperChset:
                if (isRewarded)
                {
                    UIInventory.Instance.OpenChestCopperByVideosAds();
                }
                break;
        }
    }

    #endregion

    #region Interstitial

    /// <summary>
    /// Shows the full-screen ad and runs onClosed when it closes, or at once when none is loaded.
    /// </summary>
    public void ShowFullAdmob(Action onClosed)
    {
        if (interstitial.IsLoaded())
        {
            onInterstitialClosed = onClosed;
            interstitial.Show();
        }
        else
        {
            onClosed();
        }
    }

    void HandleInterstitialClosed(object sender, EventArgs args)
    {
        Action onClosed = onInterstitialClosed;
        onInterstitialClosed = null;
        interstitial.Destroy();
        RequestInterstitial();
        if (onClosed != null)
        {
            onClosed();
        }
    }

    #endregion
}
