using UnityEngine;

/// <summary>
/// One store item: its sku, whether it can be bought again, its fallback price text, what buying
/// it grants, and one number the grant reads (an amount, a scroll or an upgrade id).
/// </summary>
[System.Serializable]
public class IAPSkuItem {
	public string sku;
	public bool consumable;
	public string price;
	public System.Action<IAPSkuItem> purchaseItemCallback;
	public int customValInt1;
	
	public IAPSkuItem(string sku, bool consumable, string price, System.Action<IAPSkuItem> purchaseItemCallback, int customValInt1) {
		this.sku = sku;
		this.consumable = consumable;
		this.price = price;
		this.purchaseItemCallback = purchaseItemCallback;
		this.customValInt1 = customValInt1;
	}
}
