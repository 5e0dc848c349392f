/*
 * Shows the remove-ads offer with the price held in IAPController and logs an analytics visit each
 * time it opens. Its buttons start the REMOVE_ADS purchase or close the canvas through
 * UIController.
 */
using UnityEngine;

public class UIGetRemoveAds : MonoBehaviour
{


	#region Private Fields
	public UnityEngine.UI.Text priceText;
	public UnityEngine.UI.Button getButton;
	#endregion
	#region Public Methods

	void OnEnable()
	{
		SetPriceButton();
		GameAnalyticsSDK.GA_Design.NewEvent("VisitedRemoveAds");
	}


	#endregion

	#region Private Methods

	void SetPriceButton()
	{

		// The static price is read on every enable, so a price that arrives later shows the next
		// time the offer opens.
		if(IAPController.removeAdsPrice.Length < 1)
		{
			priceText.text = string.Empty;
		}
		else
		{
			priceText.text = IAPController.removeAdsPrice;
		}




	}




	#endregion


	#region ButtonMethods

	public void ButtonClose()
	{
		UIController.instance.HideCanvas("UIGetRemoveAds");
	}

	public void ButtonGet()
	{
		// The product is named by this literal id, which must match the one IAPController knows.
		IAPController.instance.PurchaseItem("REMOVE_ADS");
	}

	#endregion
}
