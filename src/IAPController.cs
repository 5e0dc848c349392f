/*
 * Wraps the Unibill store as a singleton: Start checks for the inventory resource, hooks the
 * biller callbacks and initialises it. When ready, localized prices for the remove-ads and
 * unlock-all items are cached in static strings. Purchases and restores show a loading screen that
 * each callback hides, and HandlePurchasedItem stores the unlock flags in Prefs and updates the
 * UI.
 */
using UnityEngine;

public class IAPController : MonoBehaviour {

	public static IAPController instance;

	private bool isRestoring;

	public static string removeAdsPrice = string.Empty;
	public static string unlockAllPrice = string.Empty;
	public GameObject loadingScreen;

	void Awake() {
		if(IAPController.instance == null) {
			IAPController.instance = this;
		} else {
			Destroy(this.gameObject);
		}
		HideLoadingScreen();
    }

    void Start () {
    	if (Resources.Load("unibillInventory.json") == null) {
            Debug.LogError("You must define your purchasable inventory within the inventory editor!");
            this.gameObject.SetActive(false);
			return;
        }
        Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseFailed += onFailed; 
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred; 
        Unibiller.Initialise();
    }

    private void onBillerReady (UnibillState state) {
		Debug.Log("onBillerReady:" + state);
		// Prices stay empty until a non-critical ready state lists the items.
		if (state != UnibillState.CRITICAL_ERROR) {
			foreach (PurchasableItem item in Unibiller.AllPurchasableItems) {
				if (item.AvailableToPurchase) {
					if (item.Id == "REMOVE_ADS") {
						removeAdsPrice = item.localizedPriceString;
					}
					if (item.Id == "UNLOCK_ALL_JUDGES") {
						unlockAllPrice = item.localizedPriceString;
					}
				}
			}
		}
	}

	private void onTransactionsRestored (bool success) {
		HideLoadingScreen();
		Debug.Log ("Transactions restored.");
	}

    private void onPurchased (Unibill.PurchaseEvent e) {
		HideLoadingScreen();
		HandlePurchasedItem(e.PurchasedItem.Id);
		Debug.Log ("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log ("Receipt: " + e.Receipt);
		Debug.Log (string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
	}

	private void onDeferred (PurchasableItem item) {
		HideLoadingScreen();
		Debug.Log("Purchase deferred blud: " + item.Id);
	}

	private void onFailed (Unibill.PurchaseFailedEvent e) {
		HideLoadingScreen();
		Debug.Log ("Purchase failed: " + e.PurchasedItem.Id);
		Debug.Log (e.Reason);
	}

	public void RestoreTransactions () {
		if (Unibiller.Initialised) {
			isRestoring = true;
			ShowLoadingScreen();
			Unibiller.restoreTransactions();
			// Restore callbacks are not guaranteed, so the loading screen is hidden after 40
			// seconds regardless.
			Invoke("LoadingScreenRestoreTimeout", 40f);
        } else {
        	ShowInternetError();
        }
	}

	public void PurchaseItem (string ID) {
		if (Unibiller.Initialised) {
			isRestoring = false;
			ShowLoadingScreen();
			bool isOwned = CheckIfItemIsOwned(ID);
			// An item already bought is applied locally without starting a new store purchase.
			if (isOwned) {
				Debug.Log("Item already owned, restoring");
				HandlePurchasedItem(ID);
			} else {
				Unibiller.initiatePurchase(ID);
			}
        } else {
        	ShowInternetError();
        }
	}

	private bool CheckIfItemIsOwned (string ID) {
		if (Unibiller.GetPurchaseCount(ID) > 0) {
			return true;
		}
		return false;
	}

	private void HandlePurchasedItem (string ID) {
		if (ID == "REMOVE_ADS") {
			Prefs.SetBool("AdsRemoved", true);
			// Saving straight away keeps the unlock if the app closes before Prefs would otherwise
			// be saved.
			Prefs.Save();
			UIController.instance.HideCanvas("UIGetRemoveAds");
		}
		if (ID == "UNLOCK_ALL_JUDGES") {
			Prefs.SetBool("AllUnlocked", true);
			Prefs.Save();
			UIController.instance.HideCanvas("UIGetUnlockAll");
			UIController.instance.HideCanvas("UIShop");
			UIController.instance.ShowCanvas("UIMainMenu");
		}
		HideLoadingScreen();
	}

	private void LoadingScreenRestoreTimeout () {
		HideLoadingScreen();
		Debug.Log("Seems like there's no internet connection so restore could not be complete");
	}

	private void ShowLoadingScreen () {
		loadingScreen.SetActive(true);
	}

	private void HideLoadingScreen () {
		loadingScreen.SetActive(false);
	}

	private void ShowInternetError () {
		UnityAndroidExtras.instance.alert("Failed! Please check your Internet connection and Google Account settings and try again.", "OK");
	}

}
