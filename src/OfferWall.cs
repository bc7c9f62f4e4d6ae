/*
 * Singleton that reads app-install offers from the downloaded game config, tracks which still need
 * a reward, and shows an open button while any remain. Update waits for a successful config
 * download. ReadOffersFromConfig then builds the offer list, and StartCheckOfferInstalledRewarded
 * marks rewarded offers, starts a CheckAppInstalled object for each other store offer and answers
 * link-only offers from a stored click flag. Once every unrewarded offer has an answer,
 * initialization is finished and a stored refresh callback runs. InstallApp opens an offer and
 * clears all state, so Update starts the cycle again. Rewards and click flags persist in
 * ObscuredPrefs keyed by offer id.
 */
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class OfferWall : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake. Later copies destroy themselves, and OnDestroy clears it only when
	/// the live instance goes.
	/// </summary>
	[System.NonSerialized]
	public static OfferWall instance = null;

	/// <summary>
	/// Empty until the config has been read, and empty again after InstallApp resets state.
	/// </summary>
	protected OfferWallItem[] offerItems = new OfferWallItem[0];
	protected bool openButtonIsVisible = false;

	protected bool appInstalledCheckStarted = false;
	protected bool appInstalledCheckFinished = false;

	protected System.Action callbackAfterRefresh = null;

	protected bool firstCheckDateNotShow = false;

	[System.NonSerialized]
	protected static List<OfferTextureCache> textureCache = new List<OfferTextureCache>();

	public virtual bool IsOpenButtonVisible()
	{
	    // Without a game save the button stays hidden, whatever the offer state.
	    if (!Player.HaveGameSave ())
	        return false;
		return openButtonIsVisible;
	}
	public virtual OfferWallItem[] GetOfferItems()
	{
		return offerItems;
	}
	public virtual bool IsInitializationFinished()
	{
		return appInstalledCheckFinished;
	}
	/// <summary>
	/// Records OfferRewarded_ plus the id even when addReward is false, so the offer counts as
	/// rewarded either way and later checks skip it. Gold is added and saved only when addReward is
	/// true. The button is hidden once no unrewarded offer remains.
	/// </summary>
	public virtual void GiveAppReward(OfferWallItem offer, bool addReward)
	{
		if (addReward)
		{
			Player.AddGold(offer.goldReward);
			Player.SaveImmediatelyAfterImportantChange();
		}
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("OfferRewarded_" + offer.id, offer.goldReward);
		offer.rewarded = true;

		if (!IsAnyNotRewardedOffer())
		{
			openButtonIsVisible = false;
		}
	}

	/// <summary>
	/// Creates the key with 0 on the first query, so an unknown bundle reads as not installed until
	/// FakeEditorInstall sets it to 1.
	/// </summary>
	public static bool IsEditorFakeInstalled(string bundleID)
	{
		if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("TestAppInstalled_" + bundleID))
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("TestAppInstalled_" + bundleID, 0);
		}
		return (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("TestAppInstalled_" + bundleID) != 0);
	}
	public static void FakeEditorInstall(string bundleID)
	{
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("TestAppInstalled_" + bundleID, 1);
	}

	public static bool IsWWWOfferClicked(string id)
	{
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("WWWOfferClicked_" + id))
		{
			return (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("WWWOfferClicked_" + id) != 0);
		}
		return false;
	}
	public static void SetWWWOfferClicked(string id)
	{
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("WWWOfferClicked_" + id, 1);
	}

	/// <summary>
	/// Opens the link and waits half a second, then records the click for link-only offers.
	/// Clearing the list and both check flags makes the next Update re-read the config and recheck
	/// every offer. callbackRefresh is stored and fires when that new check completes.
	/// </summary>
	public virtual IEnumerator InstallApp(OfferWallItem offer, System.Action callbackRefresh)
	{
		UnityEngine.Application.OpenURL(offer.installLink);
		yield return new UnityEngine.WaitForSeconds(0.5f);

		if (offer.wwwClick)
		{
			SetWWWOfferClicked(offer.id);
		}

		offerItems = new OfferWallItem[0];
		openButtonIsVisible = false;
		appInstalledCheckStarted = false;
		appInstalledCheckFinished = false;

		callbackAfterRefresh = callbackRefresh;
	}

	public virtual void Awake()
	{
		if (instance == null)
		{
			instance = this;
			UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			// kill copy
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}
	public virtual void OnDestroy()
	{
		if (instance == this) instance = null;
	}
	public virtual void Start()
	{
	}
	public virtual void Update()
	{
		if (firstCheckDateNotShow)
		{
			return;
		}
		if (!appInstalledCheckStarted)
		{
			// wait for incoming config before we can read offers from it
			if (!GameConfig.IsConfigDownloadAttemptFinished () || !GameConfig.IsCurrentConfigDownloadConnectionSucceeded())
			{
				return;
			}
			appInstalledCheckStarted = true;
			offerItems = ReadOffersFromConfig();
			StartCoroutine(StartCheckOfferInstalledRewarded()); // usual Start() method starts before/after another's Awake() not in any specific order

			// With nothing unrewarded, and that includes an empty offer list, checking finishes at
			// once and the button stays hidden.
			if (!IsAnyNotRewardedOffer())
			{
				openButtonIsVisible = false;
				appInstalledCheckFinished = true;
				if (callbackAfterRefresh != null)
				{
					callbackAfterRefresh();
					callbackAfterRefresh = null;
				}
			}
		}
		// Polled every frame. The button becomes visible once all answers are in, even when none
		// of the offers is installed.
		if (appInstalledCheckStarted && !appInstalledCheckFinished)
		{
			if (AreAllInstallCheckReceived())
			{
				appInstalledCheckFinished = true;
				openButtonIsVisible = true;
				if (callbackAfterRefresh != null)
				{
					callbackAfterRefresh();
					callbackAfterRefresh = null;
				}
			}
		}
	}

	protected virtual bool IsAppRewardGiven(OfferWallItem offer)
	{
		return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("OfferRewarded_" + offer.id);
	}
	/// <summary>
	/// Relies on the config returning keys in order: each OfferWall_ID key starts a new offer, and
	/// the keys after it fill that offer until the next ID. Keys before the first ID only log an
	/// error. Store-specific bundle ids and links are kept only when the matching Platform flag is
	/// set.
	/// </summary>
	protected virtual OfferWallItem[] ReadOffersFromConfig()
	{
		string keyStart = "OfferWall_";
		string keyNameStart = "Name_";
		string keyDescriptionStart = "Description_";
		TwoStringArrays arrays = GameConfig.GetConfigKeysAndValuesStartingWith(keyStart);
		string[] keys = arrays.array1;
		string[] values = arrays.array2;
		OfferWallItem currentOfferItem = null;
		List<OfferWallItem> offerItems = new List<OfferWallItem>();
		string currentLanguage = Trl.GetLanguage();
		string valueLanguage = null;
		for (int i = 0; i < keys.Length; i++)
		{
			// Strips the OfferWall_ prefix, so the comparisons below see keys such as ID, Name_EN
			// or Reward.
			string key = keys[i].Substring(keyStart.Length);
			if (currentOfferItem == null && !string.Equals(key, "ID", System.StringComparison.OrdinalIgnoreCase))
			{
				UnityEngine.Debug.LogError("Missing OfferWall_ID in GameConfig");
				// error in GameConfig
			}
			else if (string.Equals(key, "ID", System.StringComparison.OrdinalIgnoreCase))
			{
				currentOfferItem = new OfferWallItem();
				offerItems.Add(currentOfferItem);
				currentOfferItem.id = values[i];
			}
			else if (key.StartsWith(keyNameStart, System.StringComparison.OrdinalIgnoreCase))
			{
				valueLanguage = key.Substring(keyNameStart.Length);
				// A value in the current language always wins. The EN value is used only while the
				// field is still empty, so EN listed after the local language does not overwrite
				// it.
				if (string.Equals(valueLanguage, currentLanguage, System.StringComparison.OrdinalIgnoreCase)
				    || (string.Equals(valueLanguage, "EN", System.StringComparison.OrdinalIgnoreCase) && currentOfferItem.name.Length == 0))
				{
					currentOfferItem.name = values[i];
				}
			}
			else if (key.StartsWith(keyDescriptionStart, System.StringComparison.OrdinalIgnoreCase))
			{
				valueLanguage = key.Substring(keyDescriptionStart.Length);
				if (string.Equals(valueLanguage, currentLanguage, System.StringComparison.OrdinalIgnoreCase)
				    || (string.Equals(valueLanguage, "EN", System.StringComparison.OrdinalIgnoreCase) && currentOfferItem.description.Length == 0))
				{
					// Literal backslash-n sequences in the config become real line breaks.
					currentOfferItem.description = values[i].Replace("\\n", "\n");
				}
			}
			else if (string.Equals(key, "GoogleBundleID", System.StringComparison.OrdinalIgnoreCase))
			{
				if (Platform.google) currentOfferItem.bundleID = values[i];
			}
			else if (string.Equals(key, "GoogleLink", System.StringComparison.OrdinalIgnoreCase))
			{
				if (Platform.google) currentOfferItem.installLink = values[i];
			}
			else if (string.Equals(key, "AmazonAppstoreBundleID", System.StringComparison.OrdinalIgnoreCase))
			{
				if (Platform.amazonAppstore) currentOfferItem.bundleID = values[i];
			}
			else if (string.Equals(key, "AmazonAppstoreLink", System.StringComparison.OrdinalIgnoreCase))
			{
				if (Platform.amazonAppstore) currentOfferItem.installLink = values[i];
			}
			else if (string.Equals(key, "AmazonUndergroundBundleID", System.StringComparison.OrdinalIgnoreCase))
			{
				if (Platform.amazonUnderground) currentOfferItem.bundleID = values[i];
			}
			else if (string.Equals(key, "AmazonUndergroundLink", System.StringComparison.OrdinalIgnoreCase))
			{
				if (Platform.amazonUnderground) currentOfferItem.installLink = values[i];
			}
			else if (string.Equals(key, "Icon", System.StringComparison.OrdinalIgnoreCase))
			{
				currentOfferItem.iconFile = values[i];

				// Reuses an icon cached from an earlier download. A cached null means that
				// download failed, so the offer is flagged as failed.
				foreach (OfferTextureCache cache in textureCache)
				{
					if (string.Equals(currentOfferItem.iconFile, cache.iconFile, System.StringComparison.OrdinalIgnoreCase))
					{
						currentOfferItem.iconTexture = cache.iconTexture;
						if (!cache.iconTexture)
						{
							currentOfferItem.iconTextureDownloadFailed = true;
						}
					}
				}
			}
			else if (string.Equals(key, "Reward", System.StringComparison.OrdinalIgnoreCase))
			{
				// TryParse writes 0 on failure, so a non-numeric reward gives 0 gold.
				int.TryParse(values[i], out currentOfferItem.goldReward);
			}
			else if (string.Equals(key, "WWWLink", System.StringComparison.OrdinalIgnoreCase))
			{
				// Except on these three platforms, a WWWLink replaces any store link and marks the
				// offer as link-only.
				if (!Platform.androidAppsClub && !Platform.androidLeTang && !Platform.androidXiaomi)
				{
					currentOfferItem.installLink = values[i];
					currentOfferItem.wwwClick = true;
				}
			}
			else if (string.Equals(key, "GyroRequired", System.StringComparison.OrdinalIgnoreCase))
			{
				int value = 0;
				int.TryParse(values[i], out value);
				// Any number above zero means required; unparsable text counts as not required.
				currentOfferItem.gyroscopeRequired = (value > 0);
			}
		}
		int r = 0;
		// Drops offers with no install link and offers that need a gyroscope and accelerometer the
		// device lacks. Removing at r without advancing keeps the next item from being skipped.
		while (r < offerItems.Count)
		{
			if ((offerItems[r].installLink.Length == 0)
			    || (offerItems[r].gyroscopeRequired
			    && (!UnityEngine.SystemInfo.supportsGyroscope || !UnityEngine.SystemInfo.supportsAccelerometer)))
				// if don't check accelerometer, old phones may fail
			{
				offerItems.RemoveAt(r);
			}
			else
			{
				r++;
			}
		}
		return offerItems.ToArray();
	}

	public virtual OfferWallItem GetOfferByID(string id)
	{
		for (int i = 0; i < offerItems.Length; i++)
		{
			// Uses ordinal, case-sensitive comparison; returns null when no offer has the id.
			if (id == offerItems[i].id) return offerItems[i];
		}
		return null;
	}

	/// <summary>
	/// The first loop marks rewarded offers and creates one CheckAppInstalled object for each
	/// remaining non-link offer, whose result arrives later through OnCheckAppInstalledResult. The
	/// second loop answers link-only offers itself, waiting one frame before each and treating a
	/// recorded click as installed.
	/// </summary>
	protected virtual IEnumerator StartCheckOfferInstalledRewarded()
	{
		// first, check if should show offers
		for (int i = 0; i < offerItems.Length; i++)
		{
			offerItems[i].rewarded = IsAppRewardGiven(offerItems[i]);
			if (offerItems[i].rewarded)
			{
				continue;
			}

			offerItems[i].installedCheckReceived = false;
			offerItems[i].installed = false;

			// send checkinstalled requests
			if (!offerItems[i].wwwClick)
			{
				UnityEngine.GameObject go = new UnityEngine.GameObject();
				go.name = "CheckAppInstalled " + offerItems[i].id;
				CheckAppInstalled check = go.AddComponent<CheckAppInstalled>();
				check.bundleID = offerItems[i].bundleID;
				check.customParam = offerItems[i].id;
				check.resultCallback = OnCheckAppInstalledResult;
			}
		}

		for (int i = 0; i < offerItems.Length; i++)
		{
			offerItems[i].rewarded = IsAppRewardGiven(offerItems[i]);
			if (!offerItems[i].rewarded)
			{
				if (offerItems[i].wwwClick)
				{
					yield return null;
					offerItems[i].installedCheckReceived = true;
					offerItems[i].installed = IsWWWOfferClicked(offerItems[i].id);
				}
			}
		}
	}

	/// <summary>
	/// Rewarded offers need no answer, so an empty or fully rewarded list returns true.
	/// </summary>
	protected virtual bool AreAllInstallCheckReceived()
	{
		for (int i = 0; i < offerItems.Length; i++)
		{
			if (!offerItems[i].rewarded)
			{
				if (!offerItems[i].installedCheckReceived)
				{
					return false;
				}
			}
		}
		return true;
	}
	protected virtual bool IsAnyNotRewardedOffer()
	{
		for (int i = 0; i < offerItems.Length; i++)
		{
			if (!offerItems[i].rewarded)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A result whose id is not in the current list, such as a check started before InstallApp
	/// cleared the list, is logged and dropped.
	/// </summary>
	protected virtual void OnCheckAppInstalledResult(CheckAppInstalled check)
	{
		OfferWallItem offer = GetOfferByID(check.customParam);
		if (offer == null)
		{
			UnityEngine.Debug.LogError("OnCheckAppInstalledResult - invalid id=" + check.customParam);
			return;
		}
		offer.installedCheckReceived = true;
		offer.installed = check.isInstalled;
	}

	/// <summary>
	/// Downloads iconFile from the config server URL, after CloudSave_Utils converts it to a
	/// secure-protocol URL, and caches the result by file name. A failure is cached as null, so
	/// ReadOffersFromConfig marks the icon failed for that file. Without a GameConfig instance the
	/// offer is only marked failed and nothing is cached.
	/// </summary>
	public virtual IEnumerator DownloadIconTexture(OfferWallItem offer)
	{
		if (!GameConfig.instance)
		{
			offer.iconTextureDownloadFailed = true;
			yield break;
		}
		UnityEngine.Debug.Log ("Downloading offer texture from " + CloudSave_Utils.GetUrlWithSecureProtocol(GameConfig.instance.serverUrl) + "/" + offer.iconFile);
		UnityEngine.WWW www = new UnityEngine.WWW (CloudSave_Utils.GetUrlWithSecureProtocol(GameConfig.instance.serverUrl) + "/" + offer.iconFile);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			UnityEngine.Debug.Log ("Downloading offer texture " + GameConfig.instance.serverUrl + "/" + offer.iconFile + " failed");
			offer.iconTextureDownloadFailed = true;
			textureCache.Add(new OfferTextureCache(offer.iconFile, null));
			yield break;
		}
		UnityEngine.Debug.Log ("Texture " + GameConfig.instance.serverUrl + "/" + offer.iconFile + " downloaded");
		offer.iconTexture = www.texture;
		textureCache.Add(new OfferTextureCache(offer.iconFile, offer.iconTexture));
	}
}
