/*
 * Drives the settings screen. On enable it shows the audio icon for the stored mute state and
 * picks which store button set is visible. Its buttons move between canvases, restore purchases,
 * open leaderboards, achievements or external pages, and toggle mute through AudioManager.
 */
using UnityEngine;

public class UISettings : MonoBehaviour
{
	#region Private Fields

	public UnityEngine.UI.Image audioIcon;
	public Sprite audioOnSprite;
	public Sprite audioOffSprite;

	public GameObject iOSButtons;
	public GameObject googleButtons;

	#endregion
	#region Unity3D
	void OnEnable()
	{
		CheckAudioSettings();
		CheckPlatform();
	}

	#endregion

	#region Private Methods

	void CheckAudioSettings()
	{
		if(Prefs.GetBool("IsAudioMuted"))
		{
			audioIcon.sprite = audioOffSprite;
		}
		else
		{
			audioIcon.sprite = audioOnSprite;
		}
	}

	void CheckPlatform()
	{
		// The iOS set is hidden and the Google set shown regardless of the platform.
		iOSButtons.SetActive(false);
		googleButtons.SetActive(true);
	}

	#endregion

	#region ButtonMethods


	public void ButtonClose()
	{
		UIController.instance.HideCanvas("UISettings");
		// Closing returns to the main menu, which hides itself when settings open.
		UIController.instance.ShowCanvas("UIMainMenu");
	}

	public void ButtonRemoveAds()
	{
		// Owners of the ad-free purchase get a toast instead of the offer canvas.
		if(Prefs.GetBool("AdsRemoved"))
		{
			Debug.Log("Ads already removed");
			UnityAndroidExtras.instance.makeToast("Thank You! You have already removed all ads!" , 1);
		}
		else
		{
			UIController.instance.ShowCanvas("UIGetRemoveAds");
		}
	}

	public void ButtonRestore()
	{
		IAPController.instance.RestoreTransactions();
	}

	public void ButtonOtherGames()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	public void ButtonLeaderboards()
	{
		SocialController.instance.ShowLeaderboard();
	}

	public void ButtonAchievements()
	{
		SocialController.instance.ShowAchievements();
	}

	public void ButtonSocial()
	{
		UIController.instance.ShowCanvas("UISocial");
	}

	public void ButtonAudio()
	{
		// The choice uses the pref as it was before the toggle, and the icon is then redrawn from
		// whatever value AudioManager leaves in it.
		if(Prefs.GetBool("IsAudioMuted"))
		{
			AudioManager.instance.UnmuteAudio();
		}
		else
		{
			AudioManager.instance.MuteAudio();
		}

		CheckAudioSettings();
	}

	public void ButtonLike()
	{
		Application.OpenURL("https://m.facebook.com/examplestudio");
	}

	#endregion
}
