/*
 * Shows the unlock-all offer with the price held in IAPController and logs an analytics visit each
 * time it opens. Its buttons start the UNLOCK_ALL_JUDGES purchase or close the canvas through
 * UIController.
 */
using UnityEngine;

public class UIGetUnlockAll : MonoBehaviour
{
	#region Private Fields
	public UnityEngine.UI.Text priceText;
	public UnityEngine.UI.Button getButton;
	#endregion
	#region Public Methods

	void OnEnable()
	{
		SetPriceButton();
		GameAnalyticsSDK.GA_Design.NewEvent("VisitedUnlockAll");
	}
	#endregion

	#region Private Methods

	void SetPriceButton()
	{

		// The static price is read on every enable, so a price that arrives later shows the next
		// time the offer opens.
		if(IAPController.unlockAllPrice.Length < 1)
		{
			priceText.text = string.Empty;
		}
		else
		{
			priceText.text = IAPController.unlockAllPrice;
		}




	}
	#endregion


	#region ButtonMethods

	public void ButtonClose()
	{
		UIController.instance.HideCanvas("UIGetUnlockAll");
	}

	public void ButtonGet()
	{
		// The product is named by this literal id, which must match the one IAPController knows.
		IAPController.instance.PurchaseItem("UNLOCK_ALL_JUDGES");
	}

	#endregion
}
