/*
 * Button behaviour that buys one store sku on Click and mirrors its purchased state. The sku gets
 * system_prefix on Awake and again before each use. On enable, Init waits for IAPManager
 * initialization, shows the purchased look for an owned non-consumable and writes the store price
 * or a free-item label into setPriceText. After a purchase, CallbackAfterPurchase sends
 * callbackAfterPurchaseFunction to the listed objects and re-applies the purchased look.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class IAP_click_Purchase : MonoBehaviour
{
	
	[HideInInspector]
	public string sku;
	[Tooltip("item do wyświetlenia ceny")]
	public TextMesh setPriceText;
	
	
	[Tooltip("Obiekty na których zostanie wywołany callback po zakupie")]
	public GameObject[] callbackAfterPurchaseObjects;
	[Tooltip("Funkcja wywołana po zakupie (parametr sku)")]
	public string callbackAfterPurchaseFunction;
	
	[Tooltip("Non-consumable - czy efekt clika ma być zablokowany na zakupionym")]
	public bool disableClickIfPurchased = true;
	[Tooltip("Non-consumable - zmiana materiału na zakupionym")]
	public Material setMaterialIfPurchased;
	
	[Tooltip("Non-consumable - chowamy te obiekty gdy jest kupiony")]
	public GameObject[] hideObjectsIfPurchased;
	[Tooltip("Non-consumable - pokazujemy te obiekty gdy jest kupiony")]
	public GameObject[] showObjectsIfPurchased;
	
	public virtual void Awake() {
		UpdateSku();
	}
	
	public virtual void OnEnable() {
		StartCoroutine(Init());
	}
	
	public virtual void UpdateSku() {
		// Idempotent: the prefix is added only when it is non-empty and not already at the start,
		// compared case-insensitively. For example, prefix "x_" turns "sku_a" into "x_sku_a", and
		// later calls leave it unchanged.
		if(IAPSku.system_prefix.Length>0 && !sku.StartsWith(IAPSku.system_prefix, StringComparison.OrdinalIgnoreCase))
			sku = IAPSku.system_prefix + sku;
	}
	
	public virtual IEnumerator Init() {
		
		//wait for IAP initialization
		UpdateSku();
		
		// An already-owned non-consumable skips the wait, because ownership comes from local
		// player data. Otherwise the loop waits while a manager exists and is still initializing,
		// and it ends at once when there is no manager.
		if(!IAPSku.IsConsumable(sku)) {
			if(!IAPSku.IsNonConsumablePurchased(sku))
				while(IAPManager.Instance() && !IAPManager.Instance().IsInitializationFinished()) {
					yield return null;
				}
			
			UpdatePurchasedNonConsumable();
		}
		
		// The price is read only after initialization. With no manager the text is left unchanged.
		if(setPriceText) {
			while(IAPManager.Instance() && !IAPManager.Instance().IsInitializationFinished()) {
				yield return null;
			}
			if(IAPManager.Instance()) {
				if(IAPManager.Instance().IsNextPurchaseFreeBonusItem())
					setPriceText.text = Trl.Get("tIAPNextFreeItemLabel");
				else
					setPriceText.text = IAPManager.Instance().GetRealPriceInfo(sku);
				// Lets components on the text object react to the new text; having no receiver is
				// allowed.
				setPriceText.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
			}
				
		}
	}

	public virtual void UpdatePrice() {
		StartCoroutine(Init());
	}
	
	public virtual void Click() {
		UpdateSku();
	
		if(IAPManager.Instance()) {
			// Consumables can always be bought, a non-consumable only while it is not owned.
			// Nothing happens without an IAPManager.
			if(IAPSku.IsConsumable(sku) || !IAPSku.IsNonConsumablePurchased(sku))
				StartCoroutine(IAPManager.Instance().BuySku(sku, CallbackAfterPurchase));
		}
	}
	
	public virtual void CallbackAfterPurchase(string sku) {
		//call all on objects with generic function 
		if(callbackAfterPurchaseObjects.Length>0 && callbackAfterPurchaseFunction.Length>0) {
			for(int i = 0; i<callbackAfterPurchaseObjects.Length; i++) {
				callbackAfterPurchaseObjects[i].SendMessage(callbackAfterPurchaseFunction, sku, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		UpdatePurchasedNonConsumable();
	}
	
	
	
	/// <summary>
	/// Acts only for a known non-consumable the player owns, and never undoes anything, so the
	/// purchased look persists. A Renderer must be present when setMaterialIfPurchased is assigned.
	/// Null entries in the hide and show lists are skipped.
	/// </summary>
	protected virtual void UpdatePurchasedNonConsumable() {
		//check non consumable purchased state
		UpdateSku();
		
		if(!IAPSku.IsConsumable(sku) && IAPSku.IsNonConsumablePurchased(sku)) {
			if(disableClickIfPurchased) {
				gameObject.SendMessage("Disable",SendMessageOptions.DontRequireReceiver);
			}
			
			if(setMaterialIfPurchased) {
				GetComponent<Renderer>().material = setMaterialIfPurchased;
			}
			
			for(int i = 0; i<hideObjectsIfPurchased.Length; i++)
				if(hideObjectsIfPurchased[i])hideObjectsIfPurchased[i].SetActive(false);
			
			for(int i = 0; i<showObjectsIfPurchased.Length; i++)
				if(showObjectsIfPurchased[i])showObjectsIfPurchased[i].SetActive(true);
			
		}
	}
}
