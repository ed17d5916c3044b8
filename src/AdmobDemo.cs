/*
 * Runs an on-screen test panel for the Admob plugin. Start picks the IDs for the current platform,
 * attaches four event handlers to the Admob singleton and initializes it. OnGUI buttons show or
 * load interstitial and rewarded ads, and place or remove banner and native banner ads by name.
 * Each handler writes the latest event to nText, and OnDestroy detaches them.
 */
using UnityEngine;
using admob;
using com.SoltaRix.game;
using UnityEngine.UI;


public class AdmobDemo : MonoBehaviour {

	private Admob m_Admob;
	/// <summary>
	/// These stay empty on platforms that are neither iOS nor Android, such as the editor, and are
	/// passed to the SDK as they are.
	/// </summary>
	private string appID = string.Empty;
	private string bannerID = string.Empty;
	private string interstitialID = string.Empty;
	private string videoID = string.Empty;
	private string nativeBannerID = string.Empty;

	public Text nText;

	// Use this for initialization
	void Start () {
		Debug.Log("start unity demo-------------");

		InitAdmob();
	}
	// The ad singleton outlives this screen, so its handlers are removed with it.
	void OnDestroy () {
		// Null when Start never ran, so nothing was subscribed.
		if (m_Admob == null)
		{
			return;
		}

		m_Admob.bannerEventHandler -= onBannerEvent;
		m_Admob.interstitialEventHandler -= onInterstitialEvent;
		m_Admob.rewardedVideoEventHandler -= onRewardedVideoEvent;
		m_Admob.nativeBannerEventHandler -= onNativeBannerEvent;
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Debug.Log(KeyCode.Escape+"-----------------");
		}
	}

	void InitAdmob ()
	{
		// AdMob
		if(PlatformTool.IsiOS)
		{
			appID = "YOUR_ADMOB_APP_ID_1";
			bannerID = "YOUR_ADMOB_BANNER_ID_1";
			interstitialID = "YOUR_ADMOB_INTERSTITIAL_ID_1";
			videoID = "YOUR_ADMOB_REWARDED_ID_1";
			nativeBannerID = "YOUR_ADMOB_NATIVE_BANNER_ID_1";
		}
		else if(PlatformTool.IsAndroid)
		{
			appID = "YOUR_ADMOB_APP_ID_1";
			bannerID = "YOUR_ADMOB_BANNER_ID_1";
			interstitialID = "YOUR_ADMOB_INTERSTITIAL_ID_1";
			videoID = "YOUR_ADMOB_REWARDED_ID_1";
			nativeBannerID = "YOUR_ADMOB_NATIVE_BANNER_ID_1";
		}

		
		
		
		// Handlers are attached before initSDK and initAdmob, so any event those calls raise
		// reaches them.
		m_Admob = Admob.Instance();
		m_Admob.bannerEventHandler += onBannerEvent;
		m_Admob.interstitialEventHandler += onInterstitialEvent;
		m_Admob.rewardedVideoEventHandler += onRewardedVideoEvent;
		m_Admob.nativeBannerEventHandler += onNativeBannerEvent;
		

		m_Admob.initSDK(appID);
		m_Admob.initAdmob(bannerID,interstitialID);
	}
	void OnGUI()
	{
		
		if (GUI.Button(new Rect(120, 0, 100, 60), "showInterstitial"))
		{
			Debug.Log("touch inst button -------------");
			// When nothing is ready, the first tap only loads; onInterstitialEvent then shows the
			// ad as soon as onAdLoaded arrives, so no second tap is needed.
			if (m_Admob.isInterstitialReady())
			{
				m_Admob.showInterstitial();
			}
			else
			{
				m_Admob.loadInterstitial();
			}
		}
		if (GUI.Button(new Rect(240, 0, 100, 60), "showRewardVideo"))
		{
			Debug.Log("touch video button -------------");
			if (m_Admob.isRewardedVideoReady())
			{
				m_Admob.showRewardedVideo();
			}
			else
			{
				// Rewarded video takes its ID on each load, while the interstitial ID was given
				// once to initAdmob.
				m_Admob.loadRewardedVideo(videoID);
			}
		}
		
		if (GUI.Button(new Rect(0, 100, 100, 60), "showbanner"))
		{
			// Both banner buttons use the name "defaultBanner", which is the key removeBanner
			// uses.
			Admob.Instance().showBannerRelative(AdSize.SmartBanner, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
		}
		if (GUI.Button(new Rect(120, 100, 100, 60), "showbannerABS"))
		{
			Admob.Instance().showBannerAbsolute(AdSize.Banner, 20, 300, "defaultBanner");
		}
		if (GUI.Button(new Rect(240, 100, 100, 60), "removebanner"))
		{
			Admob.Instance().removeBanner("defaultBanner");
		}
		
		if (GUI.Button(new Rect(0, 200, 100, 60), "showNative"))
		{
			
			// The native banner calls share the name "defaultNativeBanner" with removeNative.
			Admob.Instance().showNativeBannerRelative(new AdSize(320, 100), AdPosition.BOTTOM_CENTER, 0, nativeBannerID, "defaultNativeBanner");
		}
		if (GUI.Button(new Rect(120, 200, 100, 60), "showNativeABS"))
		{
			Admob.Instance().showNativeBannerAbsolute(new AdSize(-1, 132), 20, 300, nativeBannerID, "defaultNativeBanner");
		}
		if (GUI.Button(new Rect(240, 200, 100, 60), "removeNative"))
		{
			Admob.Instance().removeNativeBanner("defaultNativeBanner");
		}
	}

	void onInterstitialEvent(string eventName, string msg)
	{
		string output = string.Empty;

		if(eventName == AdmobEvent.onAdLoaded)
		{
			// Showing inside the loaded event turns every interstitial load into an immediate
			// show.
			Admob.Instance().showInterstitial();
			
			output = "true";
		}

		
		
		// The prefix is "true" only for onAdLoaded; nText must be assigned, or this line throws.
		nText.text = output + "~~~handler onAdmobEvent---" + eventName + "   " + msg;
	}
	void onBannerEvent(string eventName, string msg)
	{
		string output = string.Empty;
		
		if (eventName == AdmobEvent.onAdLoaded)
		{
			output = "true";
		}
		nText.text = output + "~~~handler onAdmobBannerEvent---" + eventName + "   " + msg;
	}
	void onRewardedVideoEvent(string eventName, string msg)
	{
		string output = string.Empty;
		
		if (eventName == AdmobEvent.onAdLoaded)
		{
			output = "true";
		}
		
		
		nText.text = output + "~~~~onRewardedVideoEvent---" + eventName + "   " + msg;
	}
	void onNativeBannerEvent(string eventName, string msg)
	{
		string output = string.Empty;
		
		if (eventName == AdmobEvent.onAdLoaded)
		{
			output = "true";
		}
		
		
		nText.text = output + "~~~onAdmobNativeBannerEvent---" + eventName + "   " + msg;
	}

}
