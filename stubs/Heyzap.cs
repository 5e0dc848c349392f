// Stand-in for the Heyzap ad SDK: banners and interstitials print and report to their listeners; one rewarded video loads on each fetch.
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start(string publisherId, int options) { Debug.Log("Heyzap: started"); }
		public static void ShowDebugLogs() { Debug.Log("Heyzap: debug logs on"); }
		public static void ShowThirdPartyDebugLogs() { Debug.Log("Heyzap: third-party debug logs on"); }
		public static void ShowMediationTestSuite() { Debug.Log("Heyzap: mediation test suite"); }
	}

	public class HZBannerShowOptions
	{
		public string Position;
	}

	public static class HZBannerAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

		public static void ShowWithOptions(HZBannerShowOptions options)
		{
			Debug.Log("Heyzap: banner shown at the " + options.Position);
			listener?.Invoke("loaded", "");
		}

		public static void Hide() { Debug.Log("Heyzap: banner hidden"); }
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

		public static void Show()
		{
			Debug.Log("Heyzap: interstitial shown");
			listener?.Invoke("show", "");
			listener?.Invoke("hide", "");
		}
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		static AdDisplayListener listener;
		static bool loaded;
		/// <summary>Set by a test alone: no video is there to load.</summary>
		internal static bool noFill;

		internal static void Reset() { listener = null; loaded = noFill = false; }

		public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

		/// <summary>
		/// Loading is instant here and raises no "available" event, whereas the SDK fetches over
		/// the network and reports when done.
		/// </summary>
		public static void Fetch() { loaded = !noFill; }

		public static bool IsAvailable() { return loaded; }

		/// <summary>The whole video is watched.</summary>
		public static void Show()
		{
			loaded = false;
			Debug.Log("Heyzap: rewarded video watched");
			// All three events fire before Show returns, whereas the SDK raises them later, as the
			// video plays and closes.
			listener?.Invoke("show", "");
			listener?.Invoke("incentivized_result_complete", "");
			listener?.Invoke("hide", "");
		}
	}
}
