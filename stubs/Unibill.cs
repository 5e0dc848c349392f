// Stand-in for the Unibill billing SDK: the inventory comes from Resources/unibillInventory.json, and the store answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id { get; set; }
	public string name { get; set; }
	public string localizedPriceString { get; set; }
	public bool AvailableToPurchase { get; set; }
}

namespace Unibill
{
	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem { get; internal set; }
		public string Receipt { get; internal set; }
	}

	public class PurchaseFailedEvent
	{
		public PurchasableItem PurchasedItem { get; internal set; }
		public string Reason { get; internal set; }
	}
}

public static class Unibiller
{
	static Dictionary<string, int> purchases = new Dictionary<string, int>();

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<Unibill.PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseDeferred;

	public static bool Initialised { get; private set; }

	public static PurchasableItem[] AllPurchasableItems { get; private set; } = new PurchasableItem[0];

	internal static void Reset()
	{
		onBillerReady = null; onTransactionsRestored = null; onPurchaseFailed = null; onPurchaseCompleteEvent = null; onPurchaseDeferred = null;
		Initialised = false;
		AllPurchasableItems = new PurchasableItem[0];
		purchases.Clear();
	}

	/// <summary>Set by a test alone: the item counts as bought before.</summary>
	internal static void RecordPurchase(string id) { purchases[id] = GetPurchaseCount(id) + 1; }

	public static void Initialise()
	{
		var inventory = (TextAsset)Resources.Load("unibillInventory.json");
		AllPurchasableItems = JsonSerializer.Deserialize<PurchasableItem[]>(inventory.text);
		foreach (PurchasableItem item in AllPurchasableItems) item.AvailableToPurchase = true;
		Initialised = true;
		// onBillerReady fires inside Initialise, with every item marked purchasable from the local
		// file, whereas Unibill raises it later, once the store has answered.
		onBillerReady?.Invoke(UnibillState.SUCCESS);
	}

	public static int GetPurchaseCount(string id) { return purchases.TryGetValue(id, out int count) ? count : 0; }

	public static int GetPurchaseCount(PurchasableItem item) { return GetPurchaseCount(item.Id); }

	/// <summary>The store answers after a second: the payment is not made.</summary>
	public static void initiatePurchase(string id)
	{
		PurchasableItem item = AllPurchasableItems.First(i => i.Id == id);
		EngineHost.Later(1f, () => onPurchaseFailed?.Invoke(new Unibill.PurchaseFailedEvent { PurchasedItem = item, Reason = "The payment was not made" }));
	}

	/// <summary>The store answers after a second: nothing was bought before.</summary>
	public static void restoreTransactions()
	{
		EngineHost.Later(1f, () => onTransactionsRestored?.Invoke(true));
	}
}
