/*
 * Declares the contract each ad backend fulfils: ID and option fields, which SetParams fills and
 * AdManager partly overrides, plus for each ad type a readiness check paired with a show call, and
 * banner show and close.
 */
using UnityEngine;

public abstract class AdSdkBase
{
    public string TGSDKApp_ID;
    public string PackageName;
    public string RewardAd_ID;
    public string VideoAd_ID;
    public string PageAd_ID;
    public string channelID;
    public bool debugModel;
    public bool showTestView;
    public BannerLocation bannerLoc;

    public abstract void SetParams();
    public abstract void Init();
    public abstract void PreloadAd();
    public abstract bool CouldShowRewardAd();
    public abstract void ShowRewardAd();
    public abstract bool CouldShowVideoAd();
    public abstract void ShowVideoAd();
    public abstract bool CouldShowPageAd();
    public abstract void ShowPageAd();
    public abstract bool CouldShowBannerAd();
    public abstract void ShowBannereAd(BannerLocation location);
    public abstract void CloseBannerAd();
}
