using UnityEngine;

[System.Serializable]
public class AdsManager {
	
	[System.NonSerialized]
	public static bool adsRemoved = false;
	
	/// <summary>
	/// Ads are off once the player owns RemoveAdvertisements.
	/// </summary>
	public static void UpdateRemovedAds() {
		adsRemoved = Player.GetUpgrade(eUpgrade.RemoveAdvertisements) > 0;
	}
}
