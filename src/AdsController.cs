using UnityEngine;

/// <summary>
/// Decides when ads show: the banner during play, an interstitial every few game overs and the
/// rewarded video that pays for a retry. Removed ads stop the banner and the interstitials.
/// </summary>
public class AdsController : MonoBehaviour {

	public static AdsController instance;

	public int gamesPerInterstitial = 3;

	void Awake () {
		instance = this;
	}

	public void ShowBanner () {
		if (!Prefs.GetBool(Prefs.ADS_REMOVED)) {
			AdsHeyzap.instance.ShowBanner();
		}
	}

	public void HideBanner () {
		Heyzap.HZBannerAd.Hide();
	}

	/// <summary>
	/// Counts game overs like the rate prompt does; every gamesPerInterstitial-th one shows an ad.
	/// </summary>
	public void HandleInterstitial () {
		if (Prefs.GetBool(Prefs.ADS_REMOVED)) {
			return;
		}
		Prefs.AddInt(Prefs.GAMES_TO_INTERSTITIAL, 1);
		if (Prefs.GetInt(Prefs.GAMES_TO_INTERSTITIAL) >= gamesPerInterstitial) {
			Prefs.SetInt(Prefs.GAMES_TO_INTERSTITIAL, 0);
			AdsHeyzap.instance.ShowInterstitial();
		}
	}

	public bool IsRewardedVideoAvailable () {
		return Heyzap.HZIncentivizedAd.IsAvailable();
	}

	public void ShowRewardedVideo () {
		Heyzap.HZIncentivizedAd.Show();
	}

	/// <summary>
	/// The reward for a watched video is the retry.
	/// </summary>
	public void RewardPlayer () {
		GameManager.Instance.RetryUsed();
	}
}
