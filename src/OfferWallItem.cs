/*
 * Holds one offer wall entry's data with its install, reward and icon download state, plus a small
 * pair that keeps a loaded icon texture with its file name.
 */
using UnityEngine;

/// <summary>
/// One promoted app entry; strings start empty and all flags false.
/// </summary>
[System.Serializable]
public class OfferWallItem {
	public string id = "";
	public string bundleID = "";
	public string installLink = "";
	public string name = "";
	public string description = "";
	public string iconFile = "";
	public int goldReward;
	public bool installedCheckReceived;
	public bool installed;
	public bool rewarded;
	public Texture iconTexture;
	public bool iconTextureDownloadFailed;
	public bool wwwClick;
	public bool gyroscopeRequired;
}

[System.Serializable]
public class OfferTextureCache {
	public string iconFile = "";
	public Texture iconTexture;
	
	public OfferTextureCache() {
	}
	/// <summary>
	/// Pairs an icon file name with the texture loaded from it.
	/// </summary>
	public OfferTextureCache(string file, Texture texture) {
		this.iconFile = file;
		this.iconTexture = texture;
	}
}
