using UnityEngine;

[System.Serializable]
public class UI_Upgrades : MonoBehaviour {
	
	/// <summary>
	/// True when there is an IAP manager and its next purchase carries the free bonus item.
	/// </summary>
	public static bool CanShowFreeBonusItemInfo() {
		return IAPManager.Instance() && IAPManager.Instance().IsNextPurchaseFreeBonusItem();
	}
}
