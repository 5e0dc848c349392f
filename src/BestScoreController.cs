/*
 * Shows the saved HighScore on this object's Text each time it is enabled, so the value refreshes
 * whenever the panel opens.
 */
using UnityEngine;

using UnityEngine.UI;

public class BestScoreController : MonoBehaviour {

	Text bestScore;

	// Use this for initialization
	void Awake () {
		bestScore = GetComponent<Text> ();
	}

	void OnEnable() {
		SetBestScoreText ();
	}

	void SetBestScoreText() {
		bestScore.text = Prefs.GetInt ("HighScore").ToString (); 
	}
}
