using UnityEngine;

namespace com.SoltaRix.game
{
	public class PlatformTool
	{
		/// <summary>
		/// Gets a value indicating whether this instance is in editor.(包括编辑器下模拟或打包的)
		/// </summary>
		public static bool IsEditor
		{
			get
			{
				bool isEditor = false;

				#if UNITY_EDITOR
				isEditor = true;
				#endif

				return isEditor;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is and.(包括编辑器下模拟的，打包的)
		/// </summary>
		public static bool IsAndroid
		{
			get
			{
				bool isAndroid = false;
				#if UNITY_ANDROID
				isAndroid = true;
				#endif

				return isAndroid;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is android non editor.(仅指安卓机上的，打包的)
		/// </summary>
		public static bool IsAndroidNonEditor
		{
			get
			{
				bool isAndroidNonEditor = false;
				#if UNITY_ANDROID && !UNITY_EDITOR
				isAndroidNonEditor = true;
				#endif

				return isAndroidNonEditor;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is IO.(包括编辑器下模拟的，打包的)
		/// </summary>
		public static bool IsiOS
		{
			get
			{
				bool isiOS = false;

				#if UNITY_IOS
				isiOS = true;
				#endif

				return isiOS;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is IO non editor.(仅指是苹果机上的,打包的)
		/// </summary>
		public static bool IsiOSNonEditor
		{
			get
			{
				bool isiOSNonEditor = false;
				#if UNITY_IOS && !UNITY_EDITOR
				isiOSNonEditor = true;
				#endif

				return isiOSNonEditor;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is standalone.
		/// </summary>
		public static bool IsStandalone
		{
			get
			{
				bool isStandalone = false;

				#if (!UNITY_IOS && !UNITY_ANDROID) || UNITY_EDITOR
				isStandalone = true;
				#endif

				return isStandalone;
			}
		}
	}
}
