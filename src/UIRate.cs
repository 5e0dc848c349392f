/*
 * Handles the rate prompt. Later just logs and closes it, while rating logs, marks the game as
 * rated, opens the store page and closes shortly after.
 */
using UnityEngine;

public class UIRate : MonoBehaviour
{

	#region ButtonMethods

	public void ButtonLater()
	{
		GameAnalyticsSDK.GA_Design.NewEvent("RateLaterClicked");

		HideRate();
	}

	public void ButtonRate()
	{
		GameAnalyticsSDK.GA_Design.NewEvent("RateNowClicked");
		// Once Rated is set, UIGameOver stops counting toward future prompts.
		Prefs.SetBool("Rated", true);

		Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.courtgame");

		// Invoked by name after 0.2 s, so the canvas hides just after the store page is requested.
		Invoke("HideRate" , 0.2f);
	}

	void HideRate()
	{
		UIController.instance.HideCanvas("UIRate");
	}


	#endregion
}
