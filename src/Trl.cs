using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts of the current language, read from GameConfig.GetLanguageData as "Key=Value" lines.
/// The language is settled lazily on first use (after GameConfig's Initialize, never inside it):
/// the stored choice, else the system language once its texts are on the device, else EN.
/// </summary>
[System.Serializable]
public class Trl
{
	// the system language seen on the last run
	protected static string systemLanguagePlayerProfileKey = "SystemLanguage";

	// null until settled / loaded
	protected static string currentLanguage = null;
	protected static string textsLanguage = null;
	protected static Dictionary<string, string> texts = null;

	public static string Get(string key)
	{
		string code = GetCurrentLanguageCode();
		if (texts == null || textsLanguage != code)
		{
			LoadTexts(code);
		}

		string ret;
		if (texts.TryGetValue(key, out ret))
		{
			return ret;
		}

		return key;
	}

	public static string GetFormat(string key, string arg)
	{
		return Get(key).Replace("{0}", arg);
	}

	public static string GetLanguage()
	{
		return GetCurrentLanguageCode();
	}

	public static string GetCurrentLanguageCode()
	{
		if (currentLanguage == null)
		{
			string stored = PlayerPrefs.GetString(GameConfig.languagePlayerProfileKey, string.Empty);
			if (stored.Length > 0)
			{
				currentLanguage = stored;
			}
			else if (GameConfig.HaveLanguageData(GetSystemLanguageID()))
			{
				currentLanguage = GetSystemLanguageID();
			}
			else
			{
				currentLanguage = "EN";
			}
		}

		return currentLanguage;
	}

	public static string GetSystemLanguageID()
	{
		switch (Application.systemLanguage)
		{
			case SystemLanguage.German: return "DE";
			case SystemLanguage.French: return "FR";
			case SystemLanguage.Spanish: return "ES";
			case SystemLanguage.Italian: return "IT";
			case SystemLanguage.Polish: return "PL";
			case SystemLanguage.Russian: return "RU";
			case SystemLanguage.Portuguese: return "PT";
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.ChineseTraditional: return "ZH";
			case SystemLanguage.Japanese: return "JA";
			case SystemLanguage.Korean: return "KO";
			case SystemLanguage.Czech: return "CS";
			case SystemLanguage.Dutch: return "NL";
			case SystemLanguage.Turkish: return "TR";
			case SystemLanguage.Ukrainian: return "UK";
		}

		return "EN";
	}

	// Called from inside GameConfig.Initialize: touches only PlayerPrefs and Application.
	public static void UpdateChangedSystemLanguageID()
	{
		string sysCode = GetSystemLanguageID();
		string remembered = PlayerPrefs.GetString(systemLanguagePlayerProfileKey, string.Empty);
		if (remembered == sysCode)
		{
			return;
		}

		PlayerPrefs.SetString(systemLanguagePlayerProfileKey, sysCode);

		// The system language changed: drop the stored choice so the language follows the system.
		if (remembered.Length > 0)
		{
			PlayerPrefs.DeleteKey(GameConfig.languagePlayerProfileKey);
			currentLanguage = null;
		}
	}

	public static void SetDownloadedLanguage(string code, bool setInPrefs)
	{
		currentLanguage = code;
		if (setInPrefs)
		{
			PlayerPrefs.SetString(GameConfig.languagePlayerProfileKey, code);
		}

		// reload even for the same code: its texts may just have been downloaded
		LoadTexts(code);
	}

	protected static void LoadTexts(string code)
	{
		texts = new Dictionary<string, string>();
		textsLanguage = code;

		// same "Key=Value" lines as GameConfig; the first value of a repeated key is used, as in
		// GameConfig.GetConfigValue
		string[] lines = GameConfig.GetLanguageData(code).Split(new char[] { '\n' });
		for (int i = 0; i < lines.Length; i++)
		{
			int idx = lines[i].IndexOf('=');
			if (idx < 0)
			{
				continue;
			}

			string key = lines[i].Substring(0, idx).Trim();
			if (texts.ContainsKey(key) == false)
			{
				texts.Add(key, lines[i].Substring(idx + 1).Trim());
			}
		}
	}
}
