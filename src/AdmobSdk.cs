using admob;

/// <summary>
/// The AdMob channel: the reward ad is AdMob's rewarded video, the video and page ads are its
/// interstitial. The plug-in's events are handed to AdManager's matching On* callbacks.
/// </summary>
public class AdmobSdk : AdSdkBase
{
    private Admob m_Admob;

    public override void SetParams()
    {
        TGSDKApp_ID = "YOUR_ADMOB_APP_ID_1";
        RewardAd_ID = "YOUR_ADMOB_REWARDED_ID_1";
        VideoAd_ID = "YOUR_ADMOB_INTERSTITIAL_ID_1";
        PageAd_ID = "YOUR_ADMOB_INTERSTITIAL_ID_1";
        bannerLoc = BannerLocation.Bottom;
    }

    public override void Init()
    {
        m_Admob = Admob.Instance();
        // Subscribed before any load so that no result is missed.
        m_Admob.interstitialEventHandler += OnInterstitialEvent;
        m_Admob.rewardedVideoEventHandler += OnRewardedVideoEvent;

        m_Admob.initSDK(TGSDKApp_ID);
        m_Admob.initAdmob(string.Empty, PageAd_ID);
    }

    public override void PreloadAd()
    {
        m_Admob.loadInterstitial();
        m_Admob.loadRewardedVideo(RewardAd_ID);
    }

    public override bool CouldShowRewardAd()
    {
        return m_Admob.isRewardedVideoReady();
    }

    public override void ShowRewardAd()
    {
        m_Admob.showRewardedVideo();
    }

    public override bool CouldShowVideoAd()
    {
        return m_Admob.isInterstitialReady();
    }

    public override void ShowVideoAd()
    {
        m_Admob.showInterstitial();
    }

    public override bool CouldShowPageAd()
    {
        return m_Admob.isInterstitialReady();
    }

    public override void ShowPageAd()
    {
        m_Admob.showInterstitial();
    }

    public override bool CouldShowBannerAd()
    {
        return true;
    }

    public override void ShowBannereAd(BannerLocation location)
    {
        m_Admob.showBannerRelative(AdSize.SmartBanner, location == BannerLocation.Top ? AdPosition.TOP_CENTER : AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
    }

    public override void CloseBannerAd()
    {
        m_Admob.removeBanner("defaultBanner");
    }

    private void OnInterstitialEvent(string eventName, string msg)
    {
        if (eventName == AdmobEvent.onAdLoaded)
        {
            AdManager.Instance.OnPreloadAdSuccess(msg);
            AdManager.Instance.OnInterstitialAdLoaded(msg);
        }
        else
        {
            OnShowEvent(eventName, msg);
        }
    }

    private void OnRewardedVideoEvent(string eventName, string msg)
    {
        if (eventName == AdmobEvent.onAdLoaded)
        {
            AdManager.Instance.OnPreloadAdSuccess(msg);
            AdManager.Instance.OnVideoAdLoaded(msg);
        }
        else if (eventName == AdmobEvent.onRewarded)
        {
            AdManager.Instance.OnAdRewardSuccess(msg);
        }
        else
        {
            OnShowEvent(eventName, msg);
        }
    }

    private void OnShowEvent(string eventName, string msg)
    {
        if (eventName == AdmobEvent.onAdOpened)
        {
            AdManager.Instance.OnAdShowSuccess(msg);
        }
        else if (eventName == AdmobEvent.onAdClosed)
        {
            AdManager.Instance.OnAdClose(msg);
        }
        else if (eventName == AdmobEvent.onAdFailedToLoad)
        {
            AdManager.Instance.OnPreloadAdFailed(msg);
        }
    }
}
