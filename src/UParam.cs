using UnityEngine;

/// <summary>
/// One upgrade in the scene: its id, its store sku and price text, and its top level. The level
/// itself is the player's.
/// </summary>
[System.Serializable]
public class UParam : MonoBehaviour {
	
	// The templar upgrades; buying all of them also unlocks ArmourUpgrade (see IAPSku.PurchaseUpgrade).
	[System.NonSerialized]
	public static eUpgrade[] allTemplarsUpgrades = new eUpgrade[] {
		eUpgrade.TemplarSword,
		eUpgrade.TemplarShield,
		eUpgrade.TemplarHelmet
	};
	
	public eUpgrade id;
	public string sku = "";
	public string skuPrice = "";
	public int maxVal = 1;
	
	public virtual int GetVal() {
		return Player.GetUpgrade(id);
	}
	
	public virtual void SetVal(int v) {
		Player.SetUpgrade(id, v);
	}
}
