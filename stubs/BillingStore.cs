// Host-only: not an engine API. Stands in for the billing store behind IAPManager; no billing
// service is rebuilt. It answers unpaid and has no prices of its own. Only tests may set its
// answers, through ApprovePurchases and SetNextPurchaseFreeBonusItem.
using System;
using System.Collections;

public static class BillingStore
{
	static bool approvePurchases = false;
	static bool nextPurchaseFreeBonusItem = false;

	public static bool IsInitialized()
	{
		return true;
	}

	/// <summary>After one frame reports whether the purchase was paid: false unless a test approved purchases.</summary>
	public static IEnumerator Purchase(string sku, Action<bool> result)
	{
		yield return null;
		result(approvePurchases);
	}

	/// <summary>The store's price text for the sku: none here.</summary>
	public static string GetPrice(string sku)
	{
		return null;
	}

	public static bool IsNextPurchaseFreeBonusItem()
	{
		return nextPurchaseFreeBonusItem;
	}

	/// <summary>Test-only: lets the following purchases pass (true) or fail (false).</summary>
	public static void ApprovePurchases(bool approve)
	{
		approvePurchases = approve;
	}

	/// <summary>Test-only: sets the store's free-bonus-item flag.</summary>
	public static void SetNextPurchaseFreeBonusItem(bool free)
	{
		nextPurchaseFreeBonusItem = free;
	}
}
