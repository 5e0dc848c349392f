/*
 * Fills the game-over screen each time it is enabled: current and best score, new-best flags, a
 * rate prompt and either the Remove Ads or the Achievements button depending on purchase state.
 * The rate prompt comes on every thirteenth game over until the game is rated. Its buttons go back
 * to the main menu or the shop, or open sharing, leaderboards, achievements or the remove-ads
 * offer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIGameOver : MonoBehaviour
{
	#region Private Fields
	public GameObject newBestLeft;
	public GameObject newBestRight;
	public UnityEngine.UI.Text currentScoreText;
	public UnityEngine.UI.Text bestScoreText;
	public ButtonBlink shopBlink;
	public GameObject removeAdsButton;
	public GameObject achievementsButton;

	#endregion

	#region Public Methods

	void OnEnable()
	{
		SetScoreTexts();
		CheckForRate();
		CheckRemoveAds();
		// Invoked by name one second later, so the shop button starts blinking only after the
		// screen has been up for a moment.
		Invoke("CheckShopBlink" , 1f);
	}



	#endregion

	#region Private Methods

	private void SetScoreTexts()
	{
		currentScoreText.text = GameManager.Instance.Score.ToString();
		bestScoreText.text = Prefs.GetInt("HighScore").ToString();

		// The flags show whenever the score equals the stored HighScore, which includes tying an
		// earlier best.
		if(GameManager.Instance.Score == Prefs.GetInt("HighScore"))
		{
			ShowNewBestFlags();
		}
		else
		{
			HideNewBestFlags();
		}
	}


	private void HideNewBestFlags()
	{
		newBestLeft.SetActive(false);
		newBestRight.SetActive(false);
	}


	private void ShowNewBestFlags()
	{
		newBestLeft.SetActive(true);
		newBestRight.SetActive(true);
	}


	#endregion

	#region RateManagement

	private void CheckForRate()
	{
		// Counting stops once the rate screen sets Rated. Otherwise the count rises by one per
		// game over and resets at 13, so the prompt appears on the 13th, 26th and later game
		// overs.
		if(Prefs.GetBool("Rated") == false)
		{
			Prefs.AddInt("GamesToRate" , 1);

			if(Prefs.GetInt("GamesToRate") >= 13)
			{
				Prefs.SetInt("GamesToRate" , 0);
				UIController.instance.ShowCanvas("UIRate");
			}
		}
	}

	private void CheckRemoveAds()
	{
		// Exactly one of the two buttons is shown, so they share the slot and never appear
		// together.
		if(Prefs.GetBool("AdsRemoved"))
		{
			removeAdsButton.SetActive(false);
			achievementsButton.SetActive(true);
		}
		else
		{
			removeAdsButton.SetActive(true);
			achievementsButton.SetActive(false);
		}
	}


	#endregion


	#region ButtonMethods
	void CheckShopBlink()
	{
		if(Prefs.GetBool("NewInShop"))
		{
			shopBlink.enabled = true;
		}
		else
		{
			shopBlink.enabled = false;
		}
	}


	public void ButtonPlayAgain()
	{
		GameManager.Instance.RestartToMainMenu(false);
		// The banner is hidden once the game has returned to the main menu.
		AdsController.instance.HideBanner();
	}

	public void ButtonShare()
	{
		ShareController.instance.ShareScore();
	}

	public void ButtonLeaderboards()
	{
		SocialController.instance.ShowLeaderboard();
	}

	public void ButtonAchievements()
	{
		SocialController.instance.ShowAchievements();
	}

	public void ButtonRemoveAds()
	{
		if(Prefs.GetBool("AdsRemoved"))
		{
			UnityAndroidExtras.instance.makeToast("Thank You! You have already removed all ads!" , 1);
		}
		else
		{
			UIController.instance.ShowCanvas("UIGetRemoveAds");
		}

	}

	public void ButtonShop()
	{
		// Clears the judge's game-over animation flag before restarting, then turns on the shop
		// object and highlights the current theme ready for the shop screen.
		GameManager.JudgeControllerScript.JudgeAnimator.SetBool("IsGameOver" , false);
		GameManager.Instance.RestartToMainMenu(true);

		GameManager.ShopControllerScript.gameObject.SetActive(true);
		GameManager.ShopControllerScript.SetChosenTheme();

		AdsController.instance.HideBanner();
	}

	#endregion
}
