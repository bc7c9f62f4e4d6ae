/*
 * Builds and caches the catalogue of store products and applies each purchase to the player.
 * GetAllItems fills a static array once through FillAllItems: a fixed list of consumable gem, gold
 * and scroll packs, followed by one non-consumable entry for each upgrade id that has a sku.
 * FindItem, IsConsumable and OnPurchasedItem look products up in that cached array.
 * OnPurchasedItem runs the item's handler, such as PurchaseGems or PurchaseUpgrade, and then saves
 * the player. Ownership of a non-consumable is not stored here; IsNonConsumablePurchased reads it
 * back from the player's upgrade level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class IAPSku {
	[System.NonSerialized]
	protected static IAPSkuItem[] allItemsCached;
	

	[System.NonSerialized]
	public static string system_prefix = "";
	[System.NonSerialized]
	public static string prefix = system_prefix + "sku_hexheroes_";
	
	[System.NonSerialized]
	public static string sku_hexheroes_remove_ads = prefix + "remove_ads";
	[System.NonSerialized]
	public static string sku_hexheroes_gems_5 = prefix + "gems_5";
	[System.NonSerialized]
	public static string sku_hexheroes_gems_10 = prefix + "gems_10";
	[System.NonSerialized]
	public static string sku_hexheroes_gems_20 = prefix + "gems_20";
	[System.NonSerialized]
	public static string sku_hexheroes_gold_100 = prefix + "gold_100";
	[System.NonSerialized]
	public static string sku_hexheroes_gold_500 = prefix + "gold_500";
	[System.NonSerialized]
	public static string sku_hexheroes_gold_1000 = prefix + "gold_1000";
	[System.NonSerialized]
	public static string sku_hexheroes_gold_2500 = prefix + "gold_2500";
	
	[System.NonSerialized]
	public static string sku_hexheroes_scroll_fire_rain = prefix + "scroll_fire_rain";
	[System.NonSerialized]
	public static string sku_hexheroes_scroll_rage = prefix + "scroll_rage";
	[System.NonSerialized]
	public static string sku_hexheroes_potion_heal = prefix + "potion_heal";
	[System.NonSerialized]
	public static string sku_hexheroes_golem_stone = prefix + "golem_stone";
	[System.NonSerialized]
	public static string sku_hexheroes_golem_lava = prefix + "golem_lava";
	
	/// <summary>
	/// Clears the list first, so a reused list never keeps old entries. The handlers below read
	/// customValInt1 as a gem or gold amount, an eScroll value, or an upgrade id, and the numeric
	/// last constructor argument supplies those numbers.
	/// </summary>
	protected static void FillAllItems(List<IAPSkuItem> items) {
		items.Clear();
		
		//DO NOT CHANGE THE ORDER OR CAN LEAD TO LOSING PURCHASES		
		items.AddRange(new IAPSkuItem[] {
		//consumables
		new IAPSkuItem(sku_hexheroes_gems_5,  true,  "1.49$/1.99$", IAPSku.PurchaseGems, 	5),
		new IAPSkuItem(sku_hexheroes_gems_10, true,  "2.49$/2.99$", IAPSku.PurchaseGems, 	10),
		new IAPSkuItem(sku_hexheroes_gems_20, true,  "4.49$/4.99$", IAPSku.PurchaseGems, 	20),
		new IAPSkuItem(sku_hexheroes_gold_100, true,  "0.99$", IAPSku.PurchaseGold, 	100),
		new IAPSkuItem(sku_hexheroes_gold_500, true,  "2.99$", IAPSku.PurchaseGold, 	500),
		new IAPSkuItem(sku_hexheroes_gold_1000, true, "4.99$", IAPSku.PurchaseGold, 	1000),
		new IAPSkuItem(sku_hexheroes_gold_2500, true, "8.49$/8.99$", IAPSku.PurchaseGold, 	2500),
		
		new IAPSkuItem(sku_hexheroes_scroll_fire_rain, true, "3.99$", IAPSku.PurchaseScroll, 	7),
		new IAPSkuItem(sku_hexheroes_scroll_rage, 	true, "3.99$", IAPSku.PurchaseScroll, 	3),
		new IAPSkuItem(sku_hexheroes_potion_heal,   true, "2.99$", IAPSku.PurchaseScroll, 		103),
		new IAPSkuItem(sku_hexheroes_golem_stone, 	true, "2.99$", IAPSku.PurchaseScroll, 	17),
		new IAPSkuItem(sku_hexheroes_golem_lava, 	true, "2.99$", IAPSku.PurchaseScroll, 	18)
		});
		
		// Scans upgrade ids 1 through 311. Ids with no param or an empty sku are skipped, and the
		// rest are appended after the consumables as non-consumable items whose sku is prefix plus
		// the upgrade's sku and whose price text comes from the upgrade.
		for(int i = 1; i<312; i++) {
			UParam up = Upgrades.GetParam(i);
			if(!up || up.sku == String.Empty)continue;
			
			items.Add(new IAPSkuItem(prefix + up.sku, false, up.skuPrice, IAPSku.PurchaseUpgrade, i));
		}
		
		
	}
	
	/// <summary>
	/// Matches with case-sensitive string equality, unlike FindItem. The first upgrade whose
	/// prefixed sku equals the argument counts as purchased when the player's level for it is above
	/// zero. A consumable or unknown sku falls through to the error log and returns false.
	/// </summary>
	public static bool IsNonConsumablePurchased(string sku) {
		for(int i = 1; i<312; i++) {
			UParam up = Upgrades.GetParam(i);
			if(up && (prefix + up.sku) == sku) {
				return Player.GetUpgrade((eUpgrade)i) > 0;
			}
		}
		Debug.LogError("IAPSku.IsNonConsumablePurchased - unknown/or consumable sku " + sku);
		return false;
	}
	
	/// <summary>
	/// Callers receive the shared cached array, not a copy.
	/// </summary>
	public static IAPSkuItem[] GetAllItems() {
		//DO NOT CHANGE THE ORDER SEE IAPSku.FillAllItems; IAPSku.IsNonConsumablePurchased
		if(allItemsCached == null) {
			var items = new List<IAPSkuItem>();
			FillAllItems(items);
			allItemsCached = items.ToArray();
		}
		return allItemsCached;
	}
	
	public static IAPSkuItem FindItem(string sku) {
		IAPSkuItem[] items = GetAllItems();
		// Matches case-insensitively against either the full sku or, when system_prefix is
		// non-empty, the sku with its first system_prefix.Length characters removed, so a caller
		// may pass the name without system_prefix. The first match in catalogue order wins; null
		// means no match.
		for(int i = 0; i<items.Length; i++)if(String.Equals(items[i].sku, sku, StringComparison.OrdinalIgnoreCase) || system_prefix.Length>0 && String.Equals(items[i].sku.Substring(system_prefix.Length), sku, StringComparison.OrdinalIgnoreCase)) {return items[i];}
		return null;
	}
	
	public static bool IsConsumable(string sku) {
		//DO NOT CHANGE THE ORDER SEE IAPSku.FillAllItems; IAPSku.IsNonConsumablePurchased
		IAPSkuItem skuItem = FindItem(sku);
		// Unknown skus are reported as not consumable.
		return skuItem != null ? skuItem.consumable : false;
	}

	public static void OnPurchasedItem(IAPSkuItem skuItem) {
		Debug.Log("OnPurchasedItem " + skuItem.sku);
		// Consumables are always granted. A non-consumable is granted only when the player does
		// not already own it, so a repeated delivery of the same upgrade changes nothing. The save
		// runs in both cases.
		if(skuItem.consumable || !IsNonConsumablePurchased(skuItem.sku))
			if(skuItem.purchaseItemCallback != null)skuItem.purchaseItemCallback(skuItem);
		
		Player.SaveImmediatelyAfterImportantChange();
	}
	
	public static void PurchaseGems(IAPSkuItem item) {
		var num = item.customValInt1;
		Player.AddGems(num);
	}
	public static void PurchaseGold(IAPSkuItem item) {
		var num = item.customValInt1;
		//gold: 0.99$, 2.99$, 4.99$, 8.49$/8.99$
		Player.AddGold(num);
	}
	public static void PurchaseScroll(IAPSkuItem item) {
		var num = item.customValInt1;
		// Casts customValInt1 to eScroll and adds 11 of that scroll, then refreshes the scroll
		// window buttons.
		Player.GetScrolls().AddScroll((eScroll)item.customValInt1, 11);
		UI_ScrollsWindow.UpdateButtons();
	}
	/// <summary>
	/// Sets the bought upgrade to its maximum and keeps ArmourUpgrade in step with
	/// UParam.allTemplarsUpgrades. Buying ArmourUpgrade maxes all of them. Buying anything else
	/// checks whether all of them are now maxed and, if so, maxes ArmourUpgrade too.
	/// </summary>
	public static void PurchaseUpgrade(IAPSkuItem item) {
		UParam up = Upgrades.GetParam(item.customValInt1);
		Debug.Log(item.customValInt1 + " " + up.maxVal);
		
		if(up) {
			up.SetVal(up.maxVal);
		} else {
			Debug.LogError("Error purchasing upgrade id: " + item.customValInt1);
		}
		
		// Ad display state lives in AdsManager, so it is told at once.
		if(item.customValInt1 == (int)eUpgrade.RemoveAdvertisements) {
			AdsManager.UpdateRemovedAds();
		}
		
		
		if(item.customValInt1 == (int)eUpgrade.ArmourUpgrade) {
			
			foreach(eUpgrade upgradeTemplar in UParam.allTemplarsUpgrades) {
				up = Upgrades.GetParam((int)upgradeTemplar);
				up.SetVal(up.maxVal);
			}
			
		} else {
			
			// Starts true and turns false at the first templar upgrade below its maximum. With an
			// empty list it stays true.
			bool wasUnlocked = true;
			foreach(eUpgrade upgradeTemplar in UParam.allTemplarsUpgrades) {
				up = Upgrades.GetParam((int)upgradeTemplar);
				if(up.GetVal()<up.maxVal) {
					wasUnlocked = false;
					break;
				}
			}
			
			if(wasUnlocked) {
				//kupił ostatni
				up = Upgrades.GetParam((int)eUpgrade.ArmourUpgrade);
				up.SetVal(up.maxVal);
			}

		}
	}
}
