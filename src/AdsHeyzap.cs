using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Wraps the Heyzap SDK: starts it once, shows interstitials, and pauses the game and mutes sound
/// while interstitial or rewarded ads are on screen.
/// </summary>
public class AdsHeyzap : MonoBehaviour {
	public static AdsHeyzap instance;
	/// <summary>
	/// Static, so a second instance created by a scene reload does not start the SDK again or
	/// re-register the listeners.
	/// </summary>
	static bool isInit;
	bool isTestMode = false;

	/// <summary>
	/// Listeners are kept in static fields so the delegates stay referenced after being handed to
	/// the SDK.
	/// </summary>
	static Heyzap.HZBannerAd.AdDisplayListener bannerListener;
	static Heyzap.HZInterstitialAd.AdDisplayListener interstitialListener;
	static Heyzap.HZIncentivizedAd.AdDisplayListener rewardedVideoListener;

	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		if (!isInit) {
			if (isTestMode == true) {
				Heyzap.HeyzapAds.ShowDebugLogs ();
				Heyzap.HeyzapAds.ShowThirdPartyDebugLogs ();
			}

			//Initialize the SDK
			Heyzap.HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);

			// Listeners are registered right after Start so the SDK's first events reach them.
			SetUpInterstitialDisplayListener ();
			SetUpRewardedVideoListener ();
			SetUpBannerDisplayListener ();

			isInit = true;

			if (isTestMode == true) {
				//Show the Mediation Test Suite
				Heyzap.HeyzapAds.ShowMediationTestSuite ();
			}

			// Call fetch earlier to load a rewarded video ad:
			if (!Heyzap.HZIncentivizedAd.IsAvailable ()) {
				// Fetching a rewarded video here gives it time to load before the player asks for
				// one.
				Heyzap.HZIncentivizedAd.Fetch();
			}
		}
	}

	public void ShowBanner(){
		// You can also specify positions and offsets
		Heyzap.HZBannerAd.ShowWithOptions(new Heyzap.HZBannerShowOptions{
			Position = "top"
		});
	}

	public void ShowInterstitial(){
		Heyzap.HZInterstitialAd.Show ();
	}

	void SetUpBannerDisplayListener(){
		bannerListener = delegate (string adState, string adTag) {
			if (adState.Equals("loaded")) {
				// The banner has successfully been loaded.  By default, the banner will be displayed.
			}

			if (adState.Equals("error")) {
				// The banner ad failed to load.  Check the adError property on the
				// HZBannerShowOptions instance for more information about the error.
			}

			if (adState.Equals("click")) {
				// The banner ad was clicked.  This is called in addition to the standard
				// onAdClicked Unity event.
			}
		};

		Heyzap.HZBannerAd.SetDisplayListener (bannerListener);
	}

	void SetUpInterstitialDisplayListener(){
		interstitialListener = delegate(string adState, string adTag) {
			if (adState.Equals("show")) {
				// Interstitial ad was shown.
				if (AudioListener.volume == 1) {
					// The prior volume is saved before muting so that "hide" restores sound only
					// when it was on before the ad; a volume between 0 and 1 counts as off and
					// stays untouched.
					ObscuredPrefs.SetBool ("wasSoundEnabled", true);
					AudioListener.volume = 0;
				} else {
					ObscuredPrefs.SetBool ("wasSoundEnabled", false);
				}
				// A timeScale of 0 freezes gameplay timers and Time.deltaTime-driven logic while
				// the ad covers the screen.
				Time.timeScale = 0;
			}

			if (adState.Equals("hide")) {
				// Interstitial ad was hidden.
				if(ObscuredPrefs.GetBool("wasSoundEnabled") == true)
					AudioListener.volume = 1;
				// Restores full time speed unconditionally; any earlier non-1 timeScale is not
				// kept.
				Time.timeScale = 1;
			}

			if (adState.Equals("click")) {
				// Interstitial ad was clicked.
			}

			if (adState.Equals("failed")) {
				// fetch_failed - Interstitial ad has failed to load, or no fill.
				// show_failed - Interstitial ad failed to show.
			}

			if (adState.Equals("available")) {
				// Interstitial ad is available to show.
			}

			if (adState.Equals("fetched_failed")){
				// Interstitial ad fetch failed.  This is only called if there are no sources configured.
			}

			if (adState.Equals("audio_starting")){
				// The audio content of an ad is about to begin playing, such as a video ad with sound.
			}

			if (adState.Equals("audio_finished")) {
				// The audio content of an ad is about to finish playing.
			}
		};

		Heyzap.HZInterstitialAd.SetDisplayListener (interstitialListener);
	}

	void SetUpRewardedVideoListener(){
		rewardedVideoListener = delegate (string adState, string adTag){
			if (adState.Equals("show")) {
				// Same mute-and-freeze as the interstitial "show", sharing the same
				// "wasSoundEnabled" key.
				if(AudioListener.volume == 1){
					ObscuredPrefs.SetBool("wasSoundEnabled", true);
					AudioListener.volume = 0;
				}
				else {
					ObscuredPrefs.SetBool("wasSoundEnabled", false);
				}
				Time.timeScale = 0;

				// Incentivized ad was shown.
				if (!Heyzap.HZIncentivizedAd.IsAvailable ()) {
					// Fetching the next rewarded video as soon as one shows keeps one loaded for
					// the next request.
					Heyzap.HZIncentivizedAd.Fetch ();
				}
			}

			if (adState.Equals("hide")) {
				if (ObscuredPrefs.GetBool ("wasSoundEnabled") == true)
					AudioListener.volume = 1;
				Time.timeScale = 1;

				// Incentivized ad was hidden.
				if (!Heyzap.HZIncentivizedAd.IsAvailable ()) {
					Heyzap.HZIncentivizedAd.Fetch ();
				}
			}

			if (adState.Equals("click")) {
				// Incentivized ad was clicked.
			}

			if (adState.Equals("failed")) {
				// A failed load or show also restores sound and time, so a failed ad cannot leave
				// the game frozen and muted.
				if(ObscuredPrefs.GetBool("wasSoundEnabled") == true)
					AudioListener.volume = 1;
				Time.timeScale = 1;
				// fetch_failed - Incentivized ad has failed to load, or no fill.
				// show_failed - Incentivized ad failed to show.
			}

			if (adState.Equals("available")) {
				// Incentivized ad is available to show.
			}

			if (adState.Equals("fetched_failed")){
				// Incentivized ad fetch failed.  This is only called if there are no sources configured.
			}

			if (adState.Equals("incentivized_result_complete")) {
				Debug.Log("heyzap reward completed");
				// The reward is granted only on a complete view; the incomplete result below only
				// resumes the game.
				AdsController.instance.RewardPlayer();
				if(ObscuredPrefs.GetBool("wasSoundEnabled") == true)
					AudioListener.volume = 1;
				Time.timeScale = 1;
				// The user has watched the entire video and should be given a reward.
			}

			if (adState.Equals("incentivized_result_incomplete")) {
				if(ObscuredPrefs.GetBool("wasSoundEnabled") == true)
					AudioListener.volume = 1;
				Time.timeScale = 1;
				// The user did not watch the entire video and should not be given a reward.
			}
		};

		Heyzap.HZIncentivizedAd.SetDisplayListener (rewardedVideoListener);
	}
}
