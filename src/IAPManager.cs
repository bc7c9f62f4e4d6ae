using UnityEngine;
using System.Collections;

/// <summary>
/// Talks to the billing store: initialization state, prices and purchases.
/// </summary>
[System.Serializable]
public class IAPManager : MonoBehaviour {
	
	[System.NonSerialized] public static IAPManager instance;
	
	protected bool initializationFinished = false;
	
	public static IAPManager Instance() {
		return instance;
	}
	
	public virtual void Awake() {
		instance = this;
	}
	
	public virtual IEnumerator Start() {
		// Waits until the store reports it is ready.
		while(!BillingStore.IsInitialized())
			yield return null;
		initializationFinished = true;
	}
	
	public virtual bool IsInitializationFinished() {
		return initializationFinished;
	}
	
	public virtual bool IsNextPurchaseFreeBonusItem() {
		return BillingStore.IsNextPurchaseFreeBonusItem();
	}
	
	/// <summary>
	/// The store's price; without one, the item's own price text; empty for an unknown sku.
	/// </summary>
	public virtual string GetRealPriceInfo(string sku) {
		string storePrice = BillingStore.GetPrice(sku);
		if(!string.IsNullOrEmpty(storePrice))
			return storePrice;
		IAPSkuItem item = IAPSku.FindItem(sku);
		return item != null ? item.price : string.Empty;
	}
	
	/// <summary>
	/// Grants the item and calls back with the sku only when the store reports it paid.
	/// </summary>
	public virtual IEnumerator BuySku(string sku, System.Action<string> callback) {
		IAPSkuItem item = IAPSku.FindItem(sku);
		if(item == null) {
			Debug.LogError("IAPManager.BuySku - unknown sku " + sku);
			yield break;
		}
		
		bool paid = false;
		yield return BillingStore.Purchase(item.sku, delegate(bool result) { paid = result; });
		
		if(!paid) {
			Debug.Log("IAPManager.BuySku - not paid " + sku);
			yield break;
		}
		
		IAPSku.OnPurchasedItem(item);
		callback(sku);
	}
}
