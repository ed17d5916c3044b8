/*
 * Keeps one ad manager alive across scene loads and passes ad requests to the single SDK backend
 * picked by adChannel. Awake keeps the first instance and builds the backend, and Start then runs
 * Init before PreloadAd. Each Show method checks useADSDK and then the backend's matching
 * CouldShow check. When either check fails, it reports the failure at once through
 * OnAdRewardFailed. The public On* methods forward a string to the matching delegate. Close and
 * failure events also clear the subscriptions, and a preload failure turns ads off for the rest of
 * the run.
 */
using UnityEngine;

public class AdManager : MonoBehaviour {

    public ADChannel adChannel;
    /// <summary>
    /// Assigned only in SetSDK, and only for the Admob channel; every call through it sits behind a
    /// useADSDK check.
    /// </summary>
    private AdSdkBase AdSDK;
    public static AdManager Instance { get; private set; }

    [Header("是否使用广告，发布时设置")]
    public bool useADSDK = true;
    [Header("TG广告渠道ID，发布时根据具体渠道填写（参考 国内安卓渠道表）")]
    public string TgAdchannelID = string.Empty;
    [Header("是否启动 Debug 模式")]
    public bool debugModel = false;
    [Header("使用广告播放测试工具")]
    public bool showTestView = false;

    /// <summary>
    /// 预加载广告成功回调
    /// </summary>
    public System.Action<string> onPreloadAdSuccess;
    /// <summary>
    /// 预加载广告失败回调
    /// </summary>
    public System.Action<string> onPreloadAdFailed;
    /// <summary>
    /// 插屏广告加载完成
    /// </summary>
    public System.Action<string> onInterstitialAdLoaded;
    /// <summary>
    ///视频广告加载完成
    /// </summary>
    public System.Action<string> onVideoAdLoaded;
    /// <summary>
    ///Banner广告加载完成
    /// </summary>
    public System.Action<string> onBannerAdLoaded;
    /// <summary>
    ///广告展示成功
    /// </summary>
    public System.Action<string> onAdShowSuccess;
    /// <summary>
    ///展示广告失败
    /// </summary>
    public System.Action<string> onAdShowFailed;
    /// <summary>
    ///完成广告播放
    /// </summary>
    public System.Action<string> onAdComplete;
    /// <summary>
    ///关闭广告
    /// </summary>
    public System.Action<string> onAdClose;
    /// <summary>
    ///广告被点击
    /// </summary>
    public System.Action<string> onAdClick;
    /// <summary>
    ///广告激励视频播放成功
    /// </summary>
    public System.Action<string> onAdRewardSuccess;
    /// <summary>
    ///广告激励广告播放失败
    /// </summary>
    public System.Action<string> onAdRewardFailed;



    private void Awake()
    {
        // A second manager, for example one loaded with a later scene, destroys itself before it
        // can build its own backend, so requests always reach the first instance's SDK.
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        // With ads off, no backend is created; Init, PreloadAd and the queries then return early
        // on the same flag.
        if(!useADSDK)
        {
            return;
        }

        SetSDK();
    }

    private void Start()
    {
         // Start follows Awake, so the backend from SetSDK exists here; Init runs before PreloadAd
         // so loading starts on an initialized SDK.
         Init();
         PreloadAd();
    }

    private void OnDestroy()
    {
        
        // Clears the callbacks, including on a duplicate destroyed in Awake, which clears only its
        // own delegates.
        RemoveEvents();
    }

    private void SetSDK()
    {
        switch (adChannel)
        {
            case ADChannel.None:
                useADSDK = false;
                break;
            case ADChannel.Admob:
                AdSDK = new AdmobSdk();
                // SetParams runs first, so the inspector values assigned on the next three lines
                // win over anything it sets for those fields.
                AdSDK.SetParams();
                AdSDK.channelID = TgAdchannelID;
               AdSDK.debugModel = debugModel;
              AdSDK.showTestView = showTestView;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 移除回调
    /// <summary>
    public void RemoveEvents()
    {
        // Subscriptions end with each close or failure, so a caller must subscribe again before
        // every new ad request.
        onPreloadAdSuccess = null;
        onPreloadAdFailed = null;
        onInterstitialAdLoaded = null;
        onVideoAdLoaded = null;
        onAdShowSuccess = null;
        onAdShowFailed = null;
        onAdComplete = null;
        onAdClick = null;
        onAdClose = null;
        onAdRewardSuccess = null;
        onAdRewardFailed = null;
    }

    /// <summary>
    /// 初始化广告及添加回调监听
    /// <summary>
    public  void Init()
    {
        if(!useADSDK)
        {
            return;
        }

        AdSDK.Init();
    }

    public void PreloadAd()
    {
        if(!useADSDK)
        {
            return;
        }

        AdSDK.PreloadAd();
    }

    /// <summary>
    /// 是否可以播放激励广告
    /// </summary>
   public bool CouldShowRewardAd()
    {
        if(!useADSDK)
        {
            return false;
        }

        return AdSDK.CouldShowRewardAd();
    }

    /// <summary>
    /// 展示激励广告
    /// <summary>
    public void ShowRewardAd()
    {
        // Failures here are reported synchronously, before this method returns, and they also
        // clear the delegates, so callers must subscribe before calling Show.
        if(!useADSDK)
        {
            Debug.Log("没有接广告");
            OnAdRewardFailed("没有接广告");
        }
        else if(CouldShowRewardAd())
        {
            AdSDK.ShowRewardAd();
        }
        else
        {
            OnAdRewardFailed("不能播放");
        }
    }

    /// <summary>
    /// 是否可以播放视频广告
    /// </summary>
   public bool CouldShowVideoAd()
    {
        if(!useADSDK)
        {
            return false;
        }

        return AdSDK.CouldShowVideoAd();
    }

    /// <summary>
    /// 展示视频广告
    /// <summary>
    public void ShowVideoAd()
    {
        if (!useADSDK)
        {
            Debug.Log("没有接广告");
            // The video path reports its failures through the reward-failure callback as well.
            OnAdRewardFailed("没有接广告");
        }
        else if (CouldShowVideoAd())
        {
            AdSDK.ShowVideoAd();
        }
        else
        {
            OnAdRewardFailed("不能播放");
        }
    }

    /// <summary>
    /// 是否可以播放插页广告
    /// </summary>
   public bool CouldShowPageAd()
    {
        if(!useADSDK)
        {
            return false;
        }

        return AdSDK.CouldShowPageAd();
    }

    /// <summary>
    /// 展示插页广告
    /// <summary>
    public void ShowPageAd()
    {
        if(!useADSDK)
        {
            Debug.Log("没有接广告");
            // The interstitial path also reports failure through the reward-failure callback.
            OnAdRewardFailed("没有接广告");
        }
        else if(CouldShowPageAd())
        {
            AdSDK.ShowPageAd();
        }
        else
        {
            OnAdRewardFailed("不能播放");
        }
    }

    #region 广告回调
    public void OnPreloadAdSuccess(string ret)
    {
        if (onPreloadAdSuccess != null)
        {
            onPreloadAdSuccess(ret);
        }
    }

    public void OnPreloadAdFailed(string error)
    {
        // Subscribers get the error first; after that the delegates are cleared and useADSDK stays
        // false until something sets it again.
        if (onPreloadAdFailed != null)
        {
            onPreloadAdFailed(error);
        }

        useADSDK = false;
        RemoveEvents();
        return;
    }

    public void OnInterstitialAdLoaded(string ret)
    {
        if (onInterstitialAdLoaded != null)
        {
            onInterstitialAdLoaded(ret);
        }
    }

    public void OnVideoAdLoaded(string ret)
    {
        if (onVideoAdLoaded != null)
        {
            onVideoAdLoaded(ret);
        }
    }

    public void OnAdShowSuccess(string ret)
    {
        if (onAdShowSuccess != null)
        {
            onAdShowSuccess(ret);
        }
    }

    public void OnAdShowFailed(string error)
    {
        if (onAdShowFailed != null)
        {
            onAdShowFailed(error);
        }

        // A failed show ends the request, like a close, so its subscriptions are dropped after
        // notifying.
        RemoveEvents();
        return;
    }

    public void OnAdComplete(string ret)
    {
        if (onAdComplete != null)
        {
            onAdComplete(ret);
        }
    }

    public void OnAdClose(string ret)
    {
        if (onAdClose != null)
        {
            onAdClose(ret);
        }

        // Unlike OnAdComplete or OnAdRewardSuccess, a close clears the delegates after they run.
        RemoveEvents();
        return;
    }

    public void OnAdClick(string ret)
    {
        if (onAdClick != null)
        {
            onAdClick(ret);
        }
    }

    public void OnAdRewardSuccess(string ret)
    {
        if (onAdRewardSuccess != null)
        {
            onAdRewardSuccess(ret);
        }
    }

    public void OnAdRewardFailed(string ret)
    {
        if (onAdRewardFailed != null)
        {
            onAdRewardFailed(ret);
        }

        // The failure is delivered first and only then are the listeners removed, so the failing
        // request still hears about it.
        RemoveEvents();
        return;
    }
    #endregion


}
