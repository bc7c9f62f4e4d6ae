/*
 * Loads key/value game configuration and localization text, choosing between values built into
 * Resources and values downloaded earlier and kept in prefs. Initialize runs lazily from almost
 * every public getter and picks whichever set has the higher ConfigVersion. When the component
 * wakes, it fetches the server file once, adopts it only if its game ID matches and its version is
 * newer, and then notifies registered callbacks. It then decides whether to download or offer a
 * localization file for the system language or the current language. Downloaded locales are stored
 * in PlayerPrefs as text plus a "_ver" entry, which later version checks and data reads use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public partial class GameConfig : MonoBehaviour
{
	public static string languageLocalizationDir = "Localization";
	public static string languageFilePrefix = "loc";
	public static string languagePlayerProfileKey = "Language";

	/// <summary>
	/// Set only from the Resources config in Initialize, so a downloaded config never changes the
	/// version this build reports.
	/// </summary>
	protected static string applicationVersion = string.Empty; // eg. 1.0.0.0
	/// <summary>
	/// Filled by DownloadConfigFromServer when the server's ApplicationVersion number is higher
	/// than applicationVersion; stays empty otherwise.
	/// </summary>
	protected static string newerApplicationVersionAvailable = string.Empty;
	/// <summary>
	/// Invoked in registration order, only after a strictly newer config has been adopted.
	/// Registering the same action twice calls it twice, and null entries are skipped.
	/// </summary>
	protected static List<System.Action> configUpdatedEvents = new List<System.Action>();

	public static string configFile = "GameConfig";
	public static string keyGameID = "GameID";
	public static string keyConfigVersion = "ConfigVersion";
	public static string keyApplicationVersion = "ApplicationVersion";

	public string serverUrl = "http://config-server.example/HexHeroes/Android";
	public string serverUrl_iOS = "http://config-server.example/HexHeroes/iOS";
	public string serverUrl_OSX = "http://config-server.example/HexHeroes/OSX";
	public string serverUrl_WindowsStore = "http://config-server.example/HexHeroes/WindowsStore";
	public string serverUrl_Steam = "http://config-server.example/HexHeroes/Steam";

	// version is 0.0.0.0 max
	public static int GetVersionNumber(string ver)
	{
		// An empty string gives version 0, which every real version beats. This is how a missing
		// ConfigVersion or ApplicationVersion compares.
		if (ver.Length == 0)
		{
			return 0;
		}

		string[] parts = ver.Trim().Split(new char[] { '.' });
		if (parts.Length > 4)
		{
			Debug.LogError("GetVersionNumber - too many parts in version (max 4): " + ver);
			return 0;
		}

		int ret = 0;
		int exp = 1000 * 1000;
		for (int i = 0; i < parts.Length; i++)
		{
			// int.Parse throws on a non-numeric part, so a malformed version string aborts the
			// caller.
			ret += int.Parse(parts[i].Trim()) * exp;
			exp /= 100;
		}

		return ret;
	}

	// version is 0.0.0.0 max
	public static short GetVersionNumberShort(string ver)
	{
		if (ver.Length == 0)
		{
			return 0;
		}

		string[] parts = ver.Trim().Split(new char[] {'.'});
		if(parts.Length > 4)
		{
			Debug.LogError("GetVersionNumberShort - too many parts in version (max 4): " + ver);
			return 0;
		}

		int ret = 0;
		int exp = 1000;
		for (int i = 0; i < parts.Length; i++)
		{
			ret += int.Parse(parts[i].Trim()) * exp;
			exp /= 10;
		}

		// Sums above the short range are clamped to 32767, so such versions all compare equal.
		if (ret > 32767)
		{
			Debug.LogError("GetVersionNumberShort - version number too big");
			ret = 32767;
		}

		return (short)ret;
	}

	/// <summary>
	/// Set only when a downloaded config replaced configValues; it gates the configUpdatedEvents
	/// callbacks.
	/// </summary>
	protected static bool newConfigValuesDownloaded = false;

	public static GameConfig instance = null;
	protected static bool isInitialized = false;
	protected static bool isDownloadAttemptFinished = false;
	protected static bool isDownloadConnectionSucceeded = false;
	/// <summary>
	/// Resources values are kept apart from the active set because GetLanguageDataVersion needs the
	/// built-in locale versions even when a downloaded config is active.
	/// </summary>
	protected static List<KeyValuePair<string, string>> resourcesConfigValues = null;
	/// <summary>
	/// Active configuration. After Initialize it is never null, and it is replaced wholesale when a
	/// newer server config arrives.
	/// </summary>
	protected static List<KeyValuePair<string, string>> configValues = null;

	/// <summary>
	/// Becomes true when DownloadConfigFromServer passes its download stage, whether the download
	/// succeeded, failed or was skipped.
	/// </summary>
	public static bool IsConfigDownloadAttemptFinished()
	{
		return isDownloadAttemptFinished;
	}

	public static bool IsCurrentConfigDownloadConnectionSucceeded()
	{
		return isDownloadConnectionSucceeded;
	}

	public static string GetApplicationVersion()
	{
		Initialize();
		return applicationVersion;
	}

	public static string GetNewerApplicationVersionAvailable()
	{
		return newerApplicationVersionAvailable;
	}

	public static void RegisterConfigValuesDownloadedCallback(System.Action callback)
	{
		configUpdatedEvents.Add(callback);
	}

	public static void UnregisterConfigValuesDownloadedCallback(System.Action callback)
	{
		configUpdatedEvents.Remove(callback);
	}

	/// <summary>
	/// Keys match case-insensitively. A key that is present with an empty value still counts,
	/// unlike GetConfigValue, which returns empty for both cases.
	/// </summary>
	public static bool HaveConfigValue(string key)
	{
		Initialize();
		for (int i = 0; i < configValues.Count; i++)
		{
			if (key.Equals(configValues[i].Key, System.StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
		}

		return false;
	}

	public static string GetConfigValue(string key)
	{
		Initialize();
		return GetConfigValue(configValues, key);
	}

	public static int GetConfigValueAsInt(string key)
	{
		string value = GetConfigValue(key);
		// A missing key comes back as an empty string, which maps to 0 without logging.
		if (value.Length == 0)
		{
			return 0;
		}

		int ret = 0;
		if (int.TryParse(value, out ret) == false)
		{
			Debug.LogError("GetConfigValueAsInt(" + key + ") - value is not int: " + value);
			return 0;
		}

		return ret;
	}

	public static bool GetConfigValueAsBool(string key)
	{
		// Only integer text is understood. "1" or "-3" is true, while "true" fails int parsing,
		// logs an error and gives false.
		return (GetConfigValueAsInt(key) != 0);
	}

	public static float GetConfigValueAsFloat(string key)
	{
		string value = GetConfigValue(key);
		if (value.Length == 0)
		{
			return 0f;
		}

		float ret = 0f;
		// Invariant culture makes "1.5" parse the same on devices whose locale uses a decimal
		// comma.
		if (float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out ret) == false)
		{
			Debug.LogError("GetConfigValueAsFloat(" + key + ") - value is not float: " + value);
			return 0f;
		}

		return ret;
	}

	public static string[] GetConfigValues(string key)
	{
		Initialize();
		return GetConfigValues(configValues, key);
	}

	/// <summary>
	/// Returns the matching keys and values as parallel arrays in config order, matching the prefix
	/// case-insensitively.
	/// </summary>
	public static TwoStringArrays GetConfigKeysAndValuesStartingWith(string key)
	{
		Initialize();
		return GetConfigKeysAndValuesStartingWith(configValues, key);
	}

	public static string StripExtFromLanguageFileName(string fileName)
	{
		// may be "locEN2.txt" which is invalid format
		if(fileName.Length != 9)
		{
			// Only names shaped like "locEN.txt" (nine characters) are accepted. For that name,
			// removing the four-character extension leaves the prefs key "locEN".
			Debug.LogError("StripExtFromLanguageFileName - invalid file name length: " + fileName);
			return "EN";
		}

		return fileName.Substring(0, fileName.Length - 4);
	}

	public static LocalizationInfo[] GetLocalizationsInfo()
	{
		Initialize();
		return GetLocalizationsInfo(configValues);
	}

	public static bool HaveLanguageData(string lanCode)
	{
		// A version of "0" means the language is not listed, or that a prefs copy has no version
		// entry. Either way it counts as no usable data.
		if (GetLanguageDataVersion(lanCode) == "0")
		{
			return false;
		}

		string locName = languageFilePrefix + lanCode;
		if (PlayerPrefs.HasKey(locName))
		{
			return true;
		}

		// Falls back to the built-in copy under Resources/Localization, which is loaded only to
		// test for presence.
		if((TextAsset)(Resources.Load(languageLocalizationDir + "/" + locName, typeof(TextAsset))) != null)
		{
			return true;
		}

		return false;
	}

	public static string GetLanguageData(string lanCode)
	{
		Initialize();
		string locName = languageFilePrefix + lanCode;

		// first get the locale from startup resources or from player prefs (locally downloaded config values from server)
		string dataText = null;
		// A downloaded copy in PlayerPrefs wins over the built-in Resources file. If neither
		// exists, the result is empty.
		if(PlayerPrefs.HasKey(locName))
		{
			dataText = PlayerPrefs.GetString(locName);
		}
		else
		{
			TextAsset data = (TextAsset)Resources.Load(languageLocalizationDir + "/" + locName, typeof(TextAsset));
			if(data == null)
			{
				return string.Empty;
			}

			dataText = data.text;
		}

		// get eventual additional parts
		string locName2 = languageFilePrefix + lanCode + "2";
		TextAsset dataText2 = (TextAsset)Resources.Load(languageLocalizationDir + "/" + locName2, typeof(TextAsset));
		if(dataText2 != null)
		{
			dataText += "\n" + dataText2.text;
		}

		string locName3 = languageFilePrefix + lanCode + "3";
		TextAsset dataText3 = (TextAsset)Resources.Load(languageLocalizationDir + "/" + locName3, typeof(TextAsset));
		if(dataText3 != null)
		{
			dataText += "\n" + dataText3.text;
		}

		return dataText;
	}

	public static string GetLanguageDataVersion(string lanCode)
	{
		Initialize();

		string locName = languageFilePrefix + lanCode;

		// first check config from player prefs (config values downloaded from server)
		if(PlayerPrefs.HasKey(locName))
		{
			// DownloadLanguageFromServer writes this "_ver" entry next to the text, and the
			// version check reads it back.
			string ver = locName + "_ver";

			if(PlayerPrefs.HasKey(ver) == false)
			{
				// backward compatibility - there is no version for this playerprefs locale
				return "0";
			}
			return PlayerPrefs.GetString(ver);
		}

		// check config from startup Resources
		return GetLanguageVersionFromConfig(resourcesConfigValues, lanCode);
	}

	protected virtual string GetServerUrl()
	{
		// Checked in this order: iOS, Steam, macOS standalone, Windows Store, then the default
		// URL. A build matching several flags uses the first.
		return Platform.iOS ? serverUrl_iOS : (Platform.steam ? serverUrl_Steam : (Platform.macOsStandalone ? serverUrl_OSX : (Platform.winStore ? serverUrl_WindowsStore : serverUrl)));
	}

	/// <summary>
	/// Describes a system-language locale waiting to be offered to the player. HaveNewLanguageInfo
	/// reports it until GetNewLanguageInfoMessage consumes it.
	/// </summary>
	protected static string newLanguageInfoCode = string.Empty;
	protected static string newLanguageInfoVersion = string.Empty;
	protected static string newLanguageInfoMessage = string.Empty;
	/// <summary>
	/// Holds the code that the player was asked about, for OnApplyNewLanguageChange.
	/// </summary>
	protected static string applyNewLanguageInfoCode = string.Empty;

	public static bool HaveNewLanguageInfo()
	{
		return (newLanguageInfoCode.Length > 0);
	}

	/// <summary>
	/// Reading the message consumes the offer: the language is marked "_available" so it is not
	/// offered again, and the code moves to applyNewLanguageInfoCode. After this,
	/// HaveNewLanguageInfo returns false.
	/// </summary>
	public static string GetNewLanguageInfoMessage()
	{
		if(newLanguageInfoCode.Length > 0)
		{
			string availKey = languageFilePrefix + newLanguageInfoCode + "_available";
			PlayerPrefs.SetInt(availKey, 1);

			applyNewLanguageInfoCode = newLanguageInfoCode;
			newLanguageInfoCode = string.Empty;
		}

		return newLanguageInfoMessage;
	}

	public virtual void OnApplyNewLanguageChange()
	{
		if(applyNewLanguageInfoCode.Length == 0)
		{
			return;
		}

		// Uses local data if any exists. Otherwise it downloads the version recorded with the
		// offer, then switches and saves the language in prefs.
		if(HaveLanguageData(applyNewLanguageInfoCode))
		{
			Trl.SetDownloadedLanguage(applyNewLanguageInfoCode, true);
		}
		else
		{
			StartCoroutine(DownloadLanguageFromServer(applyNewLanguageInfoCode, newLanguageInfoVersion, true, true));
		}

		// Cleared right away, so a second call does nothing even while the download is still
		// running.
		applyNewLanguageInfoCode = string.Empty;
	}

	public virtual void CheckUpdateChangedLanguage(string lan)
	{
		// Downloads only if the active config lists a newer version than the local copy. The
		// download then switches to the language and saves the choice.
		CheckDownloadNewerLanguage(lan, true, true);
	}

	public virtual void Awake()
	{
		AntiCheat.Initialize();

		// The first instance survives scene loads. Later copies are destroyed before they can
		// initialize or start a second download.
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Debug.LogError("GameConfig - duplicated object");
			Destroy(gameObject);
			return;
		}

		Initialize();

		StartCoroutine(DownloadConfigFromServer());
	}

	public virtual void Update()
	{
		// The block runs once: either after a successful config connection or when the user is
		// logged in, whichever comes first. startedNetUPnP then stays set for the process.
		if ((isDownloadAttemptFinished == true && isDownloadConnectionSucceeded == true)
			|| CloudSave_UserSession.IsLoggedIn() == true)
		{
			if (startedNetUPnP == false)
			{
				startedNetUPnP = true;

				if (HaveConfigValue("MultiplayerDiscoverUPnPOnStart") && GetConfigValueAsBool("MultiplayerDiscoverUPnPOnStart"))
				{
				}
			}
		}
	}

	protected static bool startedNetUPnP = false;

	protected static void Initialize()
	{
		if (isInitialized == true)
		{
			return;
		}

		// Set before any work because GetLocalizationsInfo and GetConfigValues call Initialize
		// again; the guard makes those nested calls return at once.
		isInitialized = true;

		// Runs before any config or locale lookup.
		Trl.UpdateChangedSystemLanguageID();

		List<KeyValuePair<string, string>> valuesResources = null;
		List<KeyValuePair<string, string>> valuesDownloaded = null;

		TextAsset data = (TextAsset)Resources.Load(languageLocalizationDir + "/" + configFile, typeof(TextAsset));
		if (data != null)
		{
			valuesResources = ReadConfigValues(data.text);

			applicationVersion = GetConfigValue(valuesResources, keyApplicationVersion);
		}
		else
		{
			valuesResources = new List<KeyValuePair<string, string>>();
		}

		resourcesConfigValues = valuesResources;

		// The downloaded config is stored obscured, so it is read back with ObscuredPrefs rather
		// than PlayerPrefs.
		if (ObscuredPrefs.HasKey(configFile))
		{
			valuesDownloaded = ReadConfigValues(ObscuredPrefs.GetString(configFile));
		}
		else
		{
			valuesDownloaded = new List<KeyValuePair<string, string>>();
		}

		int verResources = GetVersionNumber(GetConfigValue(valuesResources, keyConfigVersion));
		int verDownloaded = GetVersionNumber(GetConfigValue(valuesDownloaded, keyConfigVersion));

		// Ties go to Resources. An app update that ships a config of equal or higher version
		// therefore replaces the downloaded one, which is then deleted.
		if (verResources >= verDownloaded)
		{
			configValues = valuesResources;

			if (ObscuredPrefs.HasKey(configFile))
			{
				ObscuredPrefs.DeleteKey(configFile);
				Debug.Log("GameConfig: GameConfig: Deleted old downloaded GameConfig");
			}

			// we have to remove eventual locally downloaded locales as they are older than resources

			LocalizationInfo[] locResources = GetLocalizationsInfo(valuesResources);

			// Downloaded locales of every language the built-in config lists are dropped, so the
			// shipped files are used again. Prefs copies of languages it does not list are kept.
			for (int i = 0; i < locResources.Length; i++)
			{
				string locName = StripExtFromLanguageFileName(locResources[i].fileName);
				if (PlayerPrefs.HasKey(locName) || PlayerPrefs.HasKey(locName + "_ver"))
				{
					PlayerPrefs.DeleteKey(locName);
					PlayerPrefs.DeleteKey(locName + "_ver");
					Debug.Log("GameConfig: Deleted old downloaded localization " + locName);
				}
			}

		}
		else
		{
			configValues = valuesDownloaded;
		}
	}

	/// <summary>
	/// Returns the index of the first occurrence of c, or -1 if there is none.
	/// </summary>
	protected static int IndexOf(string _str, char c)
	{
		for (int j = 0; j < _str.Length; j++)
		{
			if (_str[j] == c)
			{
				return j;
			}
		}

		return -1;
	}

	// One "Key=Value" a line, split at the first '='. Order and repeated keys are kept; blank lines
	// and lines without '=' are skipped. Trim also drops the '\r' of "\r\n" line ends.
	protected static List<KeyValuePair<string, string>> ReadConfigValues(string text)
	{
		List<KeyValuePair<string, string>> ret = new List<KeyValuePair<string, string>>();

		string[] lines = text.Split(new char[] { '\n' });
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i];
			int idx = IndexOf(line, '=');
			if (idx < 0)
			{
				continue;
			}

			ret.Add(new KeyValuePair<string, string>(line.Substring(0, idx).Trim(), line.Substring(idx + 1).Trim()));
		}

		return ret;
	}

	protected virtual IEnumerator DownloadConfigFromServer()
	{
		// On the androidLeTang flag no request is made. The attempt still finishes and runs the
		// language checks below with local values.
		if (Platform.androidLeTang)
		{
			// on LeTang we should never communicate with the internet for GameConfig
			isDownloadConnectionSucceeded = false;
		}
		else
		{
			string address = GetServerUrl() + "/" + configFile + ".txt";
			Debug.Log("GameConfig: Downloading GameConfig from: " + CloudSave_Utils.GetUrlWithSecureProtocol(address));

			WWW www = new WWW(CloudSave_Utils.GetUrlWithSecureProtocol(address));

			yield return www;

			if (string.IsNullOrEmpty(www.error) == false)
			{
				// A missing file counts as a successful connection. The error text is matched
				// because it differs by platform.
				if (www.error.Contains("404") || www.error.Contains("java.io.FileNotFoundException")) // 404 for Web, java.io.FileNotFoundException for Android
				{
					Debug.Log("GameConfig: Download GameConfig connection succeeded but there is no file on server.");
					isDownloadConnectionSucceeded = true;
				}
				else
				{
					Debug.Log("GameConfig: Download GameConfig failed with error: " + www.error);
					isDownloadConnectionSucceeded = false;
				}
			}
			else
			{
				Debug.Log("GameConfig: Download GameConfig succeeded.");

				string valNet = www.text;
				List<KeyValuePair<string, string>> valuesNet = ReadConfigValues(valNet);

				string gameIDnet = GetConfigValue(valuesNet, keyGameID);
				// Server values are adopted only when their GameID equals CloudSave_Game.gameID.
				// An empty server ID is ignored silently, and any other mismatch is logged. Either
				// way the connection still counts as succeeded.
				if (gameIDnet != CloudSave_Game.gameID)
				{
					if (gameIDnet.Length > 0)
					{
						Debug.LogError("GameConfig: !!! invalid gameID=" + gameIDnet + " on server !!!!");
					}
				}
				else
				{
					string verNet = GetConfigValue(valuesNet, keyConfigVersion);

					// Compared with the active config, which may already be a downloaded one. For
					// example, server "1.3" (1030000) replaces active "1.2" (1020000), while an
					// equal version is not adopted.
					if (GetVersionNumber(verNet) > GetVersionNumber(GetConfigValue(keyConfigVersion)))
					{
						Debug.Log("GameConfig: Downloaded newer GameConfig with version=" + verNet);

						// The raw text is stored so that the next Initialize can parse it and
						// compare it against Resources.
						ObscuredPrefs.SetString(configFile, valNet);
						configValues = valuesNet;
						newConfigValuesDownloaded = true;
					}

					string appVerNet = GetConfigValue(valuesNet, keyApplicationVersion);
					if (GetVersionNumber(appVerNet) > GetVersionNumber(applicationVersion))
					{
						newerApplicationVersionAvailable = appVerNet;
					}
				}

				isDownloadConnectionSucceeded = true;
			}
		}

		isDownloadAttemptFinished = true;

		if (newConfigValuesDownloaded)
		{
			for (int idx = 0; idx < configUpdatedEvents.Count; idx++)
			{
				if (configUpdatedEvents[idx] != null)
				{
					configUpdatedEvents[idx]();
				}
			}
		}

		string sysLanCode = Trl.GetSystemLanguageID();
		string prefsAvailableKey = languageFilePrefix + sysLanCode + "_available";
		string prefsCheckedKey = languageFilePrefix + sysLanCode + "_syschecked";

		LocalizationInfo[] locs_local = GetLocalizationsInfo(configValues);
		int idxLan = FindLanguageInConfig(locs_local, sysLanCode);

		bool wasChecked = PlayerPrefs.HasKey(prefsCheckedKey);
		// Marked every run, so wasChecked is false only on the first completed attempt on this
		// device.
		PlayerPrefs.SetInt(prefsCheckedKey, 1);

		// The system language is considered only if the active config lists it and it was never
		// marked available.
		if (idxLan >= 0)
		{
			if (PlayerPrefs.HasKey(prefsAvailableKey) == false)
			{
				// may be newer language update

				if (Trl.GetCurrentLanguageCode() !=  sysLanCode)
				{
					if (wasChecked == false)
					{
						// set it silently at first run
						PlayerPrefs.SetInt(prefsAvailableKey, 1);
						StartCoroutine(DownloadLanguageFromServer(sysLanCode, locs_local[idxLan].version, true, false));
						yield break;
					}

					// On later runs the language is only offered. The UI reads it through
					// HaveNewLanguageInfo and GetNewLanguageInfoMessage.
					newLanguageInfoCode = sysLanCode;
					newLanguageInfoVersion = locs_local[idxLan].version;
					newLanguageInfoMessage = locs_local[idxLan].changeLanguageQuestion;
				}
				else
				{
					// The player already uses the system language, so it is marked available and
					// never offered.
					PlayerPrefs.SetInt(prefsAvailableKey, 1);
				}
			}
		}

		CheckDownloadNewerLanguage(Trl.GetCurrentLanguageCode(), true, false);
	}

	protected virtual void CheckDownloadNewerLanguage(string lan, bool setLanguageAfterDownload, bool setLanguageInPrefs)
	{
		string verCurr = GetLanguageDataVersion(lan);
		// The local version comes from prefs or Resources and the new one from the active config.
		// For example, local "1.2" (1020000) against config "1.3" (1030000) starts a download. A
		// language missing from the config gives "0", so nothing is downloaded.
		int verCurrNum = GetVersionNumber(verCurr);

		string verNew = GetLanguageVersionFromConfig(configValues, lan);
		int verNewNum = GetVersionNumber(verNew);

		Debug.Log("GameConfig: CheckDownloadNewerLanguage curr=" + lan + " verCurr=" + verCurr + " verCurrNum=" + verCurrNum + " verNew=" + verNew + " verNewNum=" + verNewNum);

		if (verNewNum > verCurrNum)
		{
			StartCoroutine(DownloadLanguageFromServer(lan, verNew, setLanguageAfterDownload, setLanguageInPrefs));
		}
	}

	protected virtual IEnumerator DownloadLanguageFromServer(string locCode, string locVer, bool setLanguageAfterDownload, bool setLanguageInPrefs)
	{
		string locName = languageFilePrefix + locCode;

		string address = GetServerUrl() + "/" + locName + ".txt";
		Debug.Log("GameConfig: Downloading localization file from: " + CloudSave_Utils.GetUrlWithSecureProtocol(address));

		WWW www = new WWW(CloudSave_Utils.GetUrlWithSecureProtocol(address));

		yield return www;

		if (string.IsNullOrEmpty(www.error) == false)
		{
			Debug.Log("GameConfig: Download localization file failed with error: " + www.error);
		}
		else
		{
			Debug.Log("GameConfig: Download localization file " + locName + " with version " + locVer + " succeeded.");

			string text = www.text;
			// Text and version are written together. GetLanguageData and GetLanguageDataVersion
			// then prefer this copy over Resources. On failure nothing is stored or switched.
			PlayerPrefs.SetString(locName, text);
			PlayerPrefs.SetString(locName + "_ver", locVer);

			if (setLanguageAfterDownload)
			{
				Trl.SetDownloadedLanguage(locCode, setLanguageInPrefs);
			}
		}
	}

	// -----------------------------------------------
	// helpers
	// -----------------------------------------------

	protected static string GetConfigValue(List<KeyValuePair<string, string>> values, string key)
	{
		// A null list gives null, while a missing key gives an empty string. The first matching
		// entry wins when keys repeat.
		if (values == null)
		{
			return null;
		}

		for (int i = 0; i < values.Count; i++)
		{
			if (key.Equals(values[i].Key, System.StringComparison.OrdinalIgnoreCase))
			{
				return values[i].Value;
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Collects every value whose key equals key case-insensitively, in config order. This is how
	/// repeated keys such as "loc" become lists.
	/// </summary>
	protected static string[] GetConfigValues(List<KeyValuePair<string, string>> values, string key)
	{
		Initialize();

		List<string> ret = new List<string>();

		for (int i = 0; i < values.Count; i++)
		{
			if (key.Equals(values[i].Key, System.StringComparison.OrdinalIgnoreCase))
			{
				ret.Add(values[i].Value);
			}
		}

		return ret.ToArray();
	}

	protected static TwoStringArrays GetConfigKeysAndValuesStartingWith(List<KeyValuePair<string, string>> values, string key)
	{
		Initialize();

		List<string> keys = new List<string>();
		List<string> vals = new List<string>();

		for (int i = 0; i < values.Count; i++)
		{
			if (values[i].Key.StartsWith(key, System.StringComparison.OrdinalIgnoreCase))
			{
				keys.Add(values[i].Key);
				vals.Add(values[i].Value);
			}
		}

		return new TwoStringArrays(keys.ToArray(), vals.ToArray());
	}

	/// <summary>
	/// Each "loc" value holds file name, version, display name and question, separated by spaces.
	/// For example, "locDE.txt 1.1 Deutsch_Sprache Switch to German?" gives code DE, version 1.1,
	/// name "Deutsch Sprache" and question "Switch to German?".
	/// </summary>
	protected static LocalizationInfo[] GetLocalizationsInfo(List<KeyValuePair<string, string>> values)
	{
		// get list of locales from config values
		string[] locsRaw = GetConfigValues(values, languageFilePrefix);
		List<LocalizationInfo> ret = new List<LocalizationInfo>();

		// The list is split on spaces without empty entries, so an empty key leaves every language.
		string[] allowedAndroidAppsClubLangs = GetConfigValue(values, "locAppsClub").Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
		string[] allowedLeTangLangs = GetConfigValue(values, "locLeTang").Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

		for (int i = 0; i < locsRaw.Length; i++)
		{
			// Empty tokens are dropped, so runs of spaces count as one. Tokens after the fourth
			// are joined back into the question with single spaces.
			string[] locRawTmp = locsRaw[i].Split(new char[] { ' ' });
			List<string> locRaw = new List<string>();
			for (int j = 0; j < locRawTmp.Length; j++)
			{
				if(locRawTmp[j].Length == 0)
				{
					continue;
				}
				if (locRaw.Count == 4)
				{
					locRaw[3] += " " + locRawTmp[j];
				}
				else
				{
					locRaw.Add(locRawTmp[j]);
				}
			}
			
			if (locRaw.Count < 4)
			{
				Debug.LogError("GetLocalizationsInfo - not enough params in GameConfig loc=" + locsRaw[i]);
				continue;
			}

			LocalizationInfo locInfo = new LocalizationInfo();

			locInfo.fileName = locRaw[0]; // i.e. locEN.txt
			// The language code is characters 3 and 4 of a nine-character file name. Entries with
			// any other name length are logged and skipped.
			if (locInfo.fileName.Length == 9)
			{
				locInfo.languageCode = locInfo.fileName.Substring(3, 2); // i.e. EN
			}
			else
			{
				Debug.LogError("GetLocalizationsInfo - invalid file name length in GameConfig loc=" + locsRaw[i]);
				continue;
			}

			// Filters apply only on their platform and only when the list is non-empty. Codes are
			// compared case-sensitively against the file name's letters.
			if (Platform.androidAppsClub && allowedAndroidAppsClubLangs.Length > 0)
			{
				// AppsClub available languages should be exactly as in "locAppsClub" key in GameConfig
				if (System.Array.IndexOf(allowedAndroidAppsClubLangs, locInfo.languageCode) < 0)
				{
					continue;
				}
			}

			if (Platform.androidLeTang && allowedLeTangLangs.Length > 0)
			{
				// LeTang available languages should be exactly as in "locLeTang" key in GameConfig
				if (System.Array.IndexOf(allowedLeTangLangs, locInfo.languageCode) < 0)
				{
					continue;
				}
			}

			locInfo.version = locRaw[1];
			locInfo.name = locRaw[2].Replace("_", " ");
			locInfo.changeLanguageQuestion = locRaw[3];
			
			if(Platform.androidLeTang)
			{
				// On androidLeTang each ZH entry is placed first in the list. Other languages keep
				// config order.
				if (locInfo.languageCode == "ZH")
				{
					ret.Insert(0, locInfo);
				}
				else
				{
					// all new langs insert as last
					ret.Add(locInfo);
				}
			}
			else
			{
				ret.Add(locInfo);
			}
		}

		return ret.ToArray();
	}

	/// <summary>
	/// Language codes match case-insensitively. Returns the first matching index, or -1.
	/// </summary>
	protected static int FindLanguageInConfig(LocalizationInfo[] localizations, string languageCode)
	{
		for (int i = 0; i < localizations.Length; i++)
		{
			if (languageCode.Equals(localizations[i].languageCode, System.StringComparison.OrdinalIgnoreCase))
			{
				return i;
			}
		}

		return -1;
	}

	protected static string GetLanguageVersionFromConfig(List<KeyValuePair<string, string>> values, string languageCode)
	{
		LocalizationInfo[] locs_local = GetLocalizationsInfo(values);
		int idxLan = FindLanguageInConfig(locs_local, languageCode);
		// "0" here makes GetVersionNumber return zero, so an unlisted language never looks newer
		// than the local copy.
		if (idxLan < 0)
		{
			return "0";
		}

		return locs_local[idxLan].version;
	}
}
