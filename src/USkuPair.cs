/*
 * Serializable pairing of an upgrade with its store sku string.
 */
using UnityEngine;

[System.Serializable]
public class USkuPair {
	public eUpgrade upgrade;
	public string sku;
}
