/*
 * Wraps the Admob singleton for game code through the static Instance. Start sets the IDs for the
 * platform, subscribes handlers and initializes the SDK. It then shows a bottom banner and starts
 * loading an interstitial and a rewarded video. The readiness queries request a load when nothing
 * is ready, and each show method returns whether an ad actually played. Close events reload the
 * ad, so each kind is requested again right after use.
 */
using UnityEngine;
using admob;

using com.SoltaRix.game;


public class CallAdmob : MonoBehaviour {
	/// <summary>
	/// Overwritten by every Awake and never cleared on destroy.
	/// </summary>
	public static CallAdmob Instance;

    private Admob ad;

    private string appID = string.Empty;
    private string bannerID = string.Empty;
    private string interstitialID = string.Empty;
    private string rewardedVideoID = string.Empty;
    private string nativeBannerID = string.Empty;
    

    void Awake()
    {
		Instance = this;
	}

	// Use this for initialization
	void Start()
    {
		initAdmob();
    }
    // The handlers go with this object, so a later instance does not find them still subscribed.
    void OnDestroy()
    {
        if (ad == null)
        {
            return;
        }

        ad.bannerEventHandler -= onBannerEvent;
        ad.interstitialEventHandler -= onInterstitialEvent;
        ad.rewardedVideoEventHandler -= onRewardedVideoEvent;
        ad.nativeBannerEventHandler -= onNativeBannerEvent;
    }
    void initAdmob ()
	{
		// AdMob
		if (PlatformTool.IsiOS)
		{
			appID = "YOUR_ADMOB_APP_ID_2";
			bannerID = "YOUR_ADMOB_BANNER_ID_2";
			interstitialID = "YOUR_ADMOB_INTERSTITIAL_ID_2";
			rewardedVideoID = "YOUR_ADMOB_REWARDED_ID_2";
			nativeBannerID = "YOUR_ADMOB_NATIVE_BANNER_ID_2";
		}
		else if (PlatformTool.IsAndroid)
		{
			appID = "YOUR_ADMOB_APP_ID_1";
			bannerID = "YOUR_ADMOB_BANNER_ID_1";
			interstitialID = "YOUR_ADMOB_INTERSTITIAL_ID_1";
			rewardedVideoID = "YOUR_ADMOB_REWARDED_ID_1";
			nativeBannerID = "YOUR_ADMOB_NATIVE_BANNER_ID_1";
		}
		
		
		
		// Subscribing before initialization lets handlers receive any event the init calls raise.
		ad = Admob.Instance();
        ad.bannerEventHandler += onBannerEvent;
        ad.interstitialEventHandler += onInterstitialEvent;
        ad.rewardedVideoEventHandler += onRewardedVideoEvent;
        ad.nativeBannerEventHandler += onNativeBannerEvent;

        ad.initSDK(appID);
        ad.initAdmob(bannerID, interstitialID);


         // The banner is shown and both full-screen ads are requested at startup, so the first
         // show call may find them ready.
         ShowBannerAd();
         ad.loadInterstitial();
         ad.loadRewardedVideo(rewardedVideoID);
         
	}


    public void ShowBannerAd()
    {
        if (ad == null)
        {
            return;
        }

        ad.showBannerRelative(AdSize.Banner, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
    }

    public void HideBannerAd()
    {
        if (ad == null)
        {
            return;
        }

        ad.removeBanner("defaultBanner");
    }


	public void showBannerRelative(int width,int height,int pos)
	{
		if (ad == null)
		{
			return;
		}
		
		// Uses the same "defaultBanner" name as ShowBannerAd, so HideBannerAd removes whichever of
		// the two was shown.
		ad.showBannerRelative(new AdSize(width, height), pos,0, "defaultBanner");
		
	}

	public void showNativeBannerRelative(int width, int height,int pos)
	{
		if (ad == null)
		{
			return;
		}

			ad.showNativeBannerRelative(new AdSize(width, height), pos,0, nativeBannerID, "defaultNativeBanner");

	}



    /// <summary>
    /// Not read-only: when the interstitial is not ready, this requests a load and checks readiness
    /// again right away.
    /// </summary>
    public bool isInterstitialReady()
    {
        if (ad == null)
        {
            return false;
        }

        if (!ad.isInterstitialReady())
        {
            ad.loadInterstitial();
        }

        return ad.isInterstitialReady();
    }

    /// <summary>
    /// Returns false and starts a load when not ready, so a caller can retry later.
    /// </summary>
    public bool showInterstitial()
    {
        if (ad == null)
        {
            return false;
        }

        if (ad.isInterstitialReady())
        {
            ad.showInterstitial();
            return true;
        }
        else
        {
            ad.loadInterstitial();
            return false;
        }

    }

    public bool isRewardedVideoReady()
    {
        if (ad == null)
        {
            return false;
        }

        // Same pattern as the interstitial query, but rewarded video needs its ID on every load.
        if (!ad.isRewardedVideoReady())
        {
            ad.loadRewardedVideo(rewardedVideoID);
        }

        return ad.isRewardedVideoReady();
    }

    public bool showRewardedVideo()
    {
        if (ad == null)
        {
            return false;
        }

        if (ad.isRewardedVideoReady())
        {
            ad.showRewardedVideo();
            return true;
        }
        else
        {
            ad.loadRewardedVideo(rewardedVideoID);
            return false;
        }
    }


    void onBannerEvent(string eventName, string msg)
    {
        Debug.Log("CallAdmob : onBannerEvent---" + eventName + "   " + msg);
    }

	void onInterstitialEvent(string eventName, string msg)
	{
        Debug.Log("CallAdmob : onInterstitialEvent---" + eventName + "   " + msg);

		if(eventName == AdmobEvent.onAdClosed)
		{
			// Reloading on close means the next showInterstitial can find a fresh ad.
			ad.loadInterstitial();
		}
	}
    void onRewardedVideoEvent(string eventName, string msg)
    {
        Debug.Log("CallAdmob : onRewardedVideoEvent---" + eventName + "  rewarded: " + msg);
        if(eventName == AdmobEvent.onAdClosed)
        {
            // The rewarded video is requested again after each close, using the stored ID.
            ad.loadRewardedVideo(rewardedVideoID);
        }
    }
	void onNativeBannerEvent(string eventName, string msg)
	{
		Debug.Log("CallAdmob : onAdmobNativeBannerEvent---" + eventName + "   " + msg);
	}
}
