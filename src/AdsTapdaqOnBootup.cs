using UnityEngine;

/// <summary>
/// Shows one Tapdaq interstitial at launch, only if it becomes available within the first 6 seconds
/// and matches the screen orientation.
/// </summary>
public class AdsTapdaqOnBootup : MonoBehaviour {
	bool hasShowedInterstitial;
	public static bool blockTapdaqInterstitial;
	/// <summary>
	/// Static so the bootup ad is shown at most once per app session, even if this object is
	/// enabled again.
	/// </summary>
	static bool shownOnce = false;
	float timeSinceStart;

	void OnEnable () {
		// When ads are removed no handlers are attached; OnDisable detaches them either way, as ads
		// can be removed while this is enabled.
		if(Prefs.GetBool("AdsRemoved") == false){
			Tapdaq.hasInterstitialsAvailableForOrientation += DisplayInterstitialWhenAvailable;
			Tapdaq.didCloseInterstitial += DidCloseInterstitial;
			hasShowedInterstitial = false;
		}
	}

	void OnDisable () {
		Tapdaq.hasInterstitialsAvailableForOrientation -= DisplayInterstitialWhenAvailable;
		Tapdaq.didCloseInterstitial -= DidCloseInterstitial;
	}

	void Update(){
		timeSinceStart += Time.deltaTime;
	}

	void DidCloseInterstitial(){
		// The 3 second delay keeps a late availability event from counting as a fresh show right
		// after the ad closes.
		Invoke ("SetHasShowedInterstitial", 3f);
	}

	void DisplayInterstitialWhenAvailable (string orientation) {
		if (!hasShowedInterstitial && timeSinceStart < 6f) {
			// Orientation arrives as a string; 0 is matched to portrait and 1 to landscape below.
			// A non-numeric value throws here.
			int orientationID = int.Parse(orientation);
			// A square screen matches neither branch, so no ad is shown.
			if (blockTapdaqInterstitial == false && shownOnce == false && Screen.width < Screen.height && orientationID == 0) {
				// portrait ad is showed
				Tapdaq.ShowInterstitial ();
				shownOnce = true;
				hasShowedInterstitial = true;
			}
			if (blockTapdaqInterstitial == false && shownOnce == false && Screen.width > Screen.height && orientationID == 1) {
				// landscape ad is showed
				Tapdaq.ShowInterstitial ();
				shownOnce = true;
				hasShowedInterstitial = true;
			}
		}
	}

	void SetHasShowedInterstitial(){
		hasShowedInterstitial = false;
	}
}
