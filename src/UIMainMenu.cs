using UnityEngine;


public class UIMainMenu : MonoBehaviour
{
	#region Private Fields
	public ButtonBlink shopBlink;
	public UnityEngine.UI.Button buttonPlay;

	#endregion



	#region Unity3D
	void OnEnable()
	{
		HandleShopBlink();
		// Turned back on at every show, because tapping play turns it off.
		buttonPlay.interactable = true;
	}
	#endregion

	#region Private Methods

	void HandleShopBlink()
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

	#endregion

	#region ButtonMethods

	/// <summary>
	/// The banner stays hidden outside gameplay; ButtonTapToPlay is where it is shown.
	/// </summary>
	public void ButtonSettings()
	{
		UIController.instance.HideCanvas("UIMainMenu");
		UIController.instance.ShowCanvas("UISettings");

		AdsController.instance.HideBanner();
	}

	public void ButtonShop()
	{
		//check if any new judge needs to be unlocked
		GameManager.UnlockWardenScript.CheckUnlocks();

		//enable the actual shop GameObject - this handles positions, etc.
		GameManager.ShopControllerScript.gameObject.SetActive(true);

		//Call "switch to new theme" when showing the shop - so the current theme is highlighted.
		GameManager.ShopControllerScript.SetChosenTheme();

		UIController.instance.HideCanvas("UIMainMenu");

		UIController.instance.ShowCanvas("UIShop");

		AdsController.instance.HideBanner();
	}

	public void ButtonTapToPlay()
	{
		GameManager.Instance.StartGame();

		AdsController.instance.ShowBanner();

		// Off after the first tap, so repeated taps cannot call StartGame again until the menu
		// reopens.
		buttonPlay.interactable = false;
	}

	#endregion
}
