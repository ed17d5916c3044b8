// Stand-in for the AdMob plug-in: no network and no ad is drawn. As with the plug-in, no result
// comes inside the call: each waits in one queue that the player loop empties on the next frame.
// A load makes that ad ready and raises onAdLoaded; showing a ready ad uses it up and raises its
// events; banners are kept by name while they show, and raise onAdLoaded.
using System;
using System.Collections.Generic;

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public static class AdmobEvent
    {
        public const string onAdLoaded = "onAdLoaded";
        public const string onAdFailedToLoad = "onAdFailedToLoad";
        public const string onAdOpened = "onAdOpened";
        public const string onAdClosed = "onAdClosed";
        public const string onRewarded = "onRewarded";
    }

    public static class AdPosition
    {
        public const int TOP_CENTER = 1;
        public const int BOTTOM_CENTER = 4;
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        // As wide as the screen, as high as the ad needs.
        public static readonly AdSize SmartBanner = new AdSize(-1, -2);

        public readonly int width;
        public readonly int height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Admob
    {
        internal static Admob s_Instance;

        private bool m_InterstitialReady;
        private bool m_RewardedVideoReady;
        private readonly List<KeyValuePair<int, Action>> m_Pending = new List<KeyValuePair<int, Action>>();

        /// <summary>
        /// The names of the banners and native banners that show.
        /// </summary>
        public readonly HashSet<string> banners = new HashSet<string>();
        public readonly HashSet<string> nativeBanners = new HashSet<string>();

        public event AdmobEventHandler bannerEventHandler;
        public event AdmobEventHandler interstitialEventHandler;
        public event AdmobEventHandler rewardedVideoEventHandler;
        public event AdmobEventHandler nativeBannerEventHandler;

        public static Admob Instance()
        {
            if (s_Instance == null)
            {
                s_Instance = new Admob();
            }
            return s_Instance;
        }

        private void Later(Action result)
        {
            m_Pending.Add(new KeyValuePair<int, Action>(UnityEngine.Time.s_Frame, result));
        }

        /// <summary>
        /// Raises, for the player loop, the results of the calls made before this frame.
        /// </summary>
        internal void Deliver()
        {
            Predicate<KeyValuePair<int, Action>> due = r => r.Key < UnityEngine.Time.s_Frame;
            List<KeyValuePair<int, Action>> results = m_Pending.FindAll(due);
            // Results that these raise are queued for the next frame.
            m_Pending.RemoveAll(due);
            results.ForEach(r => r.Value());
        }

        public void initSDK(string appID)
        {
        }

        public void initAdmob(string bannerID, string interstitialID)
        {
        }

        public void loadInterstitial()
        {
            Later(() =>
            {
                m_InterstitialReady = true;
                interstitialEventHandler?.Invoke(AdmobEvent.onAdLoaded, string.Empty);
            });
        }

        public bool isInterstitialReady()
        {
            return m_InterstitialReady;
        }

        public void showInterstitial()
        {
            if (m_InterstitialReady)
            {
                m_InterstitialReady = false;
                Later(() =>
                {
                    interstitialEventHandler?.Invoke(AdmobEvent.onAdOpened, string.Empty);
                    interstitialEventHandler?.Invoke(AdmobEvent.onAdClosed, string.Empty);
                });
            }
        }

        public void loadRewardedVideo(string rewardedVideoID)
        {
            Later(() =>
            {
                m_RewardedVideoReady = true;
                rewardedVideoEventHandler?.Invoke(AdmobEvent.onAdLoaded, string.Empty);
            });
        }

        public bool isRewardedVideoReady()
        {
            return m_RewardedVideoReady;
        }

        public void showRewardedVideo()
        {
            if (m_RewardedVideoReady)
            {
                m_RewardedVideoReady = false;
                Later(() =>
                {
                    rewardedVideoEventHandler?.Invoke(AdmobEvent.onAdOpened, string.Empty);
                    rewardedVideoEventHandler?.Invoke(AdmobEvent.onRewarded, "1");
                    rewardedVideoEventHandler?.Invoke(AdmobEvent.onAdClosed, string.Empty);
                });
            }
        }

        public void showBannerRelative(AdSize size, int position, int marginY, string instanceName)
        {
            ShowBanner(instanceName);
        }

        public void showBannerAbsolute(AdSize size, int x, int y, string instanceName)
        {
            ShowBanner(instanceName);
        }

        private void ShowBanner(string instanceName)
        {
            banners.Add(instanceName);
            Later(() => bannerEventHandler?.Invoke(AdmobEvent.onAdLoaded, string.Empty));
        }

        public void removeBanner(string instanceName)
        {
            banners.Remove(instanceName);
        }

        public void showNativeBannerRelative(AdSize size, int position, int marginY, string nativeBannerID, string instanceName)
        {
            ShowNativeBanner(instanceName);
        }

        public void showNativeBannerAbsolute(AdSize size, int x, int y, string nativeBannerID, string instanceName)
        {
            ShowNativeBanner(instanceName);
        }

        private void ShowNativeBanner(string instanceName)
        {
            nativeBanners.Add(instanceName);
            Later(() => nativeBannerEventHandler?.Invoke(AdmobEvent.onAdLoaded, string.Empty));
        }

        public void removeNativeBanner(string instanceName)
        {
            nativeBanners.Remove(instanceName);
        }
    }
}
