/*
 * Gives the player a five-step countdown to continue after losing. Continuing is free when ads are
 * removed and needs a rewarded video otherwise, and when time runs out the game over is confirmed.
 * Buttons pause Countdown by setting suspendCountdown, and after the no-video notice
 * RestartCountdown resumes it.
 */
using UnityEngine;
using System.Collections;


public class UIRetry : MonoBehaviour
{
	#region Private Fields
	public GameObject retryVideo;
	public GameObject retryFree;
	public UnityEngine.UI.Text counterText;
	private int counter;
	private bool retryButtonClicked;
	private bool suspendCountdown;
	private float counterSpeed = 0.8f;

	#endregion

	#region Unity3D functions

	void OnEnable()
	{
		retryButtonClicked = false;
		suspendCountdown = false;

		CheckRemoveAdStatus();


		counter = 5;
		counterText.text = "5";
		// Stopped by name first, so re-enabling never leaves two countdowns running; the stop by
		// name works because the coroutine is also started by name.
		StopCoroutine("Countdown");
		StartCoroutine("Countdown");
	}

	void CheckRemoveAdStatus()
	{
		if(Prefs.GetBool("AdsRemoved") == true)
		{
			retryVideo.SetActive(false);
			retryFree.SetActive(true);
		}
		else
		{
			retryVideo.SetActive(true);
			retryFree.SetActive(false);
		}
	}

	#endregion

	#region Coroutines

	IEnumerator Countdown()
	{
		// Each tick waits 0.8 s, so from 5 it takes six ticks, about 4.8 s, to reach -1 and end.
		// While suspended, it keeps waiting without counting. Pitch is 1.6 - counter*0.2: 0.8 at 4
		// and 1.6 at 0.
		while(counter >= 0)
		{
			yield return new WaitForSeconds(counterSpeed);

			if(!suspendCountdown)
			{
				counter--;
				counterText.text = counter + "";

				AudioManager.instance.PlayClip("countdown sound" , 1f , 1.6f - (counter * 0.2f));
			}

		}

		// After the last tick the text reads -1, so it is set back to 0 before closing.
		if(counter < 0)
		{
			counterText.text = "0";
			ButtonClose();
		}
	}

	#endregion

	#region ButtonMethods


	public void ButtonClose()
	{
		// Suspending ticks here keeps the countdown from reaching ButtonClose again while the
		// canvas hides.
		suspendCountdown = true;

		UIController.instance.HideCanvas("UIRetry");
		GameManager.Instance.ConfirmGameOver(false);
	}

	public void ButtonRetryForFree()
	{
		retryButtonClicked = true;

		suspendCountdown = true;

		GameManager.Instance.RetryUsed();



	}

	public void ButtonRetryForVideo()
	{
		retryButtonClicked = true;

		suspendCountdown = true;

		if(AdsController.instance.IsRewardedVideoAvailable())
		{
			AdsController.instance.ShowRewardedVideo();


			GameAnalyticsSDK.GA_Design.NewEvent("RetryVideoAvailable");
		}
		else
		{
			UIController.instance.ShowCanvas("UINoVideo");

			// Stopped outright, not just suspended, because RestartCountdown starts a fresh
			// coroutine and two would otherwise run.
			StopCoroutine("Countdown");

			GameAnalyticsSDK.GA_Design.NewEvent("RetryVideoUnavailable");

		}



	}

	public void RestartCountdown()
	{
		suspendCountdown = false;
		StartCoroutine("Countdown");
	}


	#endregion
}
