using System;
using System.Collections.Generic;
using System.IO;
using admob;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AdTests : SceneTest
    {
        private readonly List<string> m_Calls = new List<string>();

        private AdManager Manager(ADChannel channel, bool useADSDK = true)
        {
            var go = new GameObject("AdManager");
            // Channel and SDK switch are set while inactive so they are in place before activation
            // runs the component's start-up.
            go.SetActive(false);
            AdManager manager = go.AddComponent<AdManager>();
            manager.adChannel = channel;
            manager.useADSDK = useADSDK;
            go.SetActive(true);
            Listen(manager);
            // Start preloads; the results come a frame later.
            PlayerLoop.Run(2f / 60, 1f / 60);
            return manager;
        }

        /// <summary>
        /// Hooks every callback again; needed after any close or failure, since the manager is
        /// expected to clear them.
        /// </summary>
        private void Listen(AdManager manager)
        {
            manager.onPreloadAdSuccess = ret => m_Calls.Add("preloaded");
            manager.onInterstitialAdLoaded = ret => m_Calls.Add("interstitial loaded");
            manager.onVideoAdLoaded = ret => m_Calls.Add("video loaded");
            manager.onAdShowSuccess = ret => m_Calls.Add("shown");
            manager.onAdRewardSuccess = ret => m_Calls.Add("rewarded");
            manager.onAdClose = ret => m_Calls.Add("closed");
            manager.onAdRewardFailed = ret => m_Calls.Add("failed " + ret);
        }

        [Fact]
        public void TheAdmobChannelPreloadsShowsAndHandsOnItsResults()
        {
            AdManager manager = Manager(ADChannel.Admob);
            // Each of the two preloads is expected to report a general success before its own
            // loaded callback, the interstitial first.
            Assert.Equal(new[] { "preloaded", "interstitial loaded", "preloaded", "video loaded" }, m_Calls);
            Assert.True(manager.CouldShowRewardAd());

            m_Calls.Clear();
            manager.ShowRewardAd();
            // One frame delivers what the show queued: opened, rewarded and closed, which reach
            // the manager as shown, rewarded and closed.
            PlayerLoop.Frame(1f / 60);
            Assert.Equal(new[] { "shown", "rewarded", "closed" }, m_Calls);
            // The callbacks are one-shot: a close clears them.
            Assert.Null(manager.onAdClose);
            // The show used up the ready video, and anything raised during that delivery waits for
            // a later frame, so no video is ready yet.
            Assert.False(manager.CouldShowRewardAd());

            Listen(manager);
            m_Calls.Clear();
            manager.ShowRewardAd();
            // With no ready video the refusal comes inside the call, with no frame run.
            Assert.Equal(new[] { "failed 不能播放" }, m_Calls);
            Assert.Null(manager.onAdRewardFailed);

            Listen(manager);
            m_Calls.Clear();
            // The interstitial loaded at start is untouched by the video show.
            Assert.True(manager.CouldShowPageAd());
            manager.ShowPageAd();
            PlayerLoop.Frame(1f / 60);
            Assert.Equal(new[] { "shown", "closed" }, m_Calls);
            Assert.False(manager.CouldShowVideoAd());
        }

        [Fact]
        public void EveryShowFailsWithAdsOffOrAfterAFailedPreload()
        {
            AdManager off = Manager(ADChannel.Admob, false);
            Assert.False(off.CouldShowRewardAd());
            off.ShowRewardAd();
            // Turning the SDK off refuses at once, with the same message that the channel-less and
            // failed-preload cases below give.
            Assert.Equal(new[] { "failed 没有接广告" }, m_Calls);

            Restart();
            m_Calls.Clear();
            AdManager none = Manager(ADChannel.None);
            // The None channel is expected to switch the SDK off even though Manager passed true.
            Assert.False(none.useADSDK);
            none.ShowVideoAd();
            Assert.Equal(new[] { "failed 没有接广告" }, m_Calls);

            Restart();
            AdManager admob = Manager(ADChannel.Admob);
            // A failed preload is expected to clear the callbacks, which is why Listen is called
            // again before the page show.
            admob.OnPreloadAdFailed("no fill");
            Assert.Null(admob.onAdShowSuccess);
            Listen(admob);
            m_Calls.Clear();
            admob.ShowPageAd();
            Assert.Equal(new[] { "failed 没有接广告" }, m_Calls);
        }

        [Fact]
        public void TheAdTestScreenLoadsShowsAndPrintsItsAdEvents()
        {
            TextWriter console = Console.Out;
            var log = new StringWriter();
            // Console output is captured so the Escape log line can be checked; the finally puts
            // the old writer back for later tests.
            Console.SetOut(log);
            try
            {
                StartHost(adTestScreen: true);
                Admob ad = Admob.Instance();
                // The first click loads and the short wait lets the stub deliver onAdLoaded; the
                // second click shows the now ready video.
                Assert.Contains("true~~~~onRewardedVideoEvent---onAdLoaded", Do("click showRewardVideo", "wait 0.1", "show"));
                Assert.True(ad.isRewardedVideoReady());
                Assert.Contains("~~~~onRewardedVideoEvent---onAdClosed", Do("click showRewardVideo", "wait 0.1", "show"));
                Assert.False(ad.isRewardedVideoReady());

                // A loaded interstitial is shown at once.
                Assert.Contains("Text: ~~~handler onAdmobEvent---onAdClosed", Do("click showInterstitial", "wait 0.1", "show"));
                Assert.False(ad.isInterstitialReady());

                // No wait is needed: the stub records the banner name inside the call, and only
                // its loaded event needs a frame.
                Assert.Contains("banner defaultBanner", Do("click showbanner", "show"));
                Assert.Contains("true~~~handler onAdmobBannerEvent---onAdLoaded", Do("click removebanner", "click showbannerABS", "wait 0.1", "show"));
                Assert.DoesNotContain("banner defaultBanner", Do("click removebanner", "show"));
                Assert.Contains("true~~~onAdmobNativeBannerEvent---onAdLoaded", Do("click showNative", "wait 0.1", "show"));
                Assert.Contains("native banner defaultNativeBanner", Do("click showNativeABS", "show"));
                Assert.DoesNotContain("native banner", Do("click removeNative", "show"));

                Do("key Escape");
                Assert.Contains("Escape-----------------", log.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }
    }
}
