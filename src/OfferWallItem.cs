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
	public string iconFile;
	public Texture iconTexture;
	
	/// <summary>
	/// isInited is false on every construction, so both constructors start with an empty iconFile.
	/// </summary>
	private bool isInited = false;
	public OfferTextureCache() {
		if(isInited)return;
		iconFile = "";
		isInited = true;
	}
	public OfferTextureCache(string file, Texture texture) {
		if(!isInited) {
			iconFile = "";
			isInited = true;
		}
		this.iconFile = file;
		this.iconTexture = texture;
	}
}
