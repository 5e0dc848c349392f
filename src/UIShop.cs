/*
 * Runs the shop screen. On enable it shows the unlock-all flag unless everything is already
 * unlocked, and it clears NewInShop so the shop buttons stop blinking the next time the menus
 * check. Left and right step through the shop controller. Select and close both return to the main
 * menu and bring back the judge and the judge container.
 */
using UnityEngine;

public class UIShop : MonoBehaviour
{
	#region Private Fields
	public GameObject unlockAllFlag;
	public GameObject JudgeContainer;

	#endregion
	#region Unity3D
	void OnEnable()
	{
		if(Prefs.GetBool("AllUnlocked"))
		{
			unlockAllFlag.SetActive(false);
		}
		else
		{
			unlockAllFlag.SetActive(true);
		}

		// Cleared on every visit, whether or not anything was new.
		Prefs.SetBool("NewInShop" , false);
	}


	#endregion
	#region ButtonMethods


	public void ButtonLeft()
	{
		GameManager.ShopControllerScript.GoLeft();
	}

	public void ButtonRight()
	{
		GameManager.ShopControllerScript.GoRight();
	}

	public void ButtonSelect()
	{
		// Select(true) runs while the shop object is still active; after that the steps match
		// ButtonClose.
		GameManager.ShopControllerScript.Select(true);
		UIController.instance.HideCanvas("UIShop");

		UIController.instance.ShowCanvas("UIMainMenu");

		GameManager.JudgeControllerScript.Judge.SetActive(true);
		//disable the actual shop GameObject - this handles positions, etc.
		GameManager.ShopControllerScript.gameObject.SetActive(false);

		JudgeContainer.SetActive(true);
	}

	public void ButtonUnlockAll()
	{
		UIController.instance.ShowCanvas("UIGetUnlockAll");
	}

	public void ButtonClose()
	{
		UIController.instance.HideCanvas("UIShop");

		UIController.instance.ShowCanvas("UIMainMenu");

		// The judge is switched back on before the shop object is turned off.
		GameManager.JudgeControllerScript.Judge.SetActive(true);

		//disable the actual shop GameObject - this handles positions, etc.
		GameManager.ShopControllerScript.gameObject.SetActive(false);

		JudgeContainer.SetActive(true);
	}


	#endregion
}
