using UnityEngine;

/// <summary>
/// One-shot check whether the app with bundleID is installed. On Start it sets isInstalled, calls
/// resultCallback and destroys its own object.
/// </summary>
[System.Serializable]
public class CheckAppInstalled : MonoBehaviour
{
	public string bundleID = string.Empty;
	public string customParam = string.Empty;
	public bool isInstalled;

	[System.NonSerialized]
	public System.Action<CheckAppInstalled> resultCallback = null;

	public virtual void Start()
	{
		isInstalled = OfferWall.IsEditorFakeInstalled(bundleID);

		if (resultCallback != null)
		{
			resultCallback(this);
		}

		Destroy(gameObject);
	}
}
