using System.IO;
using UnityEngine;
using Xunit;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameConfigTests : WorldTest
{
	const string Cfg = "GameID=HexHeroes\nConfigVersion=2.0\nloc=locEN.txt 1.1 English To English?\nloc=locDE.txt 1.2 Deutsch Auf  Deutsch?\n";
	const string De = "tChestHeroInfo=Nur ein Held";

	class NextStart : GameConfig
	{
		public static void Reset() { instance = null; isInitialized = false; newConfigValuesDownloaded = false; }
	}

	static GameConfig Start(string url)
	{
		GameObject go = new GameObject("GameConfig");
		go.SetActive(false);
		GameConfig gc = go.AddComponent<GameConfig>();
		gc.serverUrl = url;
		go.SetActive(true);
		Frames(3);
		return gc;
	}

	// newer server config replaces the bundled one, is stored, runs callbacks once, is used on the next start
	[Fact]
	public void NewerConfigIsAppliedAndKept()
	{
		int n = 0, m = 0;
		System.Action gone = () => m++;
		GameConfig.RegisterConfigValuesDownloadedCallback(() => n++);
		GameConfig.RegisterConfigValuesDownloadedCallback(gone);
		GameConfig.UnregisterConfigValuesDownloadedCallback(gone);
		Start(Server("GameConfig.txt", Cfg + "Offer=a\nOffer=b"));
		Assert.Equal((1, 0), (n, m));
		Assert.Equal(new[] { "a", "b" }, GameConfig.GetConfigValues("Offer"));
		Assert.Contains("Offer=b", ObscuredPrefs.GetString("GameConfig"));
		NextStart.Reset();
		Start(Server());
		Assert.Equal("a", GameConfig.GetConfigValue("Offer"));
	}

	// null = 404; other GameID and equal/lower versions are ignored; a newer app version is reported
	[Theory]
	[InlineData(null, "", 0, "")]
	[InlineData("GameID=Other\nConfigVersion=2.0\nApplicationVersion=2.0", "", 0, "")]
	[InlineData("GameID=HexHeroes\nConfigVersion=1.0.0\nApplicationVersion=1.0.1", "", 0, "1.0.1")]
	[InlineData("GameID=HexHeroes\nConfigVersion=0.9", "", 0, "")]
	[InlineData("GameID=HexHeroes\nConfigVersion=1.0.0.1", "5", 1, "")]
	public void ServerConfigRules(string cfg, string x, int calls, string newer)
	{
		int n = 0;
		GameConfig.RegisterConfigValuesDownloadedCallback(() => n++);
		Start(cfg == null ? Server() : Server("GameConfig.txt", cfg + "\nX=5"));
		Assert.True(GameConfig.IsCurrentConfigDownloadConnectionSucceeded());
		Assert.Equal((x, calls, newer), (GameConfig.GetConfigValue("X"), n, GameConfig.GetNewerApplicationVersionAvailable()));
	}

	// first run with system language DE listed on the server: fetched, stored, used at once
	[Fact]
	public void FirstRunSwitchesToSystemLanguage()
	{
		Application.systemLanguage = SystemLanguage.German;
		Start(Server("GameConfig.txt", Cfg, "locDE.txt", De));
		Assert.Equal(new[] { "EN", "DE" }, System.Array.ConvertAll(GameConfig.GetLocalizationsInfo(), l => l.languageCode));
		Assert.Equal((De, "1.2"), (PlayerPrefs.GetString("locDE"), PlayerPrefs.GetString("locDE_ver")));
		Assert.Equal("Nur ein Held", Trl.Get("tChestHeroInfo"));
	}

	// later run: the question is offered, applying it fetches and keeps the language
	[Fact]
	public void LaterRunOffersLanguage()
	{
		Application.systemLanguage = SystemLanguage.German;
		PlayerPrefs.SetInt("locDE_syschecked", 1);
		GameConfig gc = Start(Server("GameConfig.txt", Cfg, "locDE.txt", De));
		Assert.Equal("EN", Trl.GetCurrentLanguageCode());
		Assert.Equal("Auf Deutsch?", GameConfig.GetNewLanguageInfoMessage());
		gc.OnApplyNewLanguageChange();
		Frames(2);
		Assert.Equal(("Nur ein Held", "DE"), (Trl.Get("tChestHeroInfo"), PlayerPrefs.GetString("Language")));
	}

	// a failed language fetch stores nothing; CheckUpdateChangedLanguage fetches the higher version
	[Fact]
	public void HigherCurrentLanguageIsFetched()
	{
		string url = Server("GameConfig.txt", Cfg);
		GameConfig gc = Start(url);
		Assert.False(PlayerPrefs.HasKey("locEN_ver"));
		File.WriteAllText(url.Substring(7) + "/locEN.txt", "tChestHeroInfo=New");
		gc.CheckUpdateChangedLanguage("EN");
		Frames(2);
		Assert.Equal(("New", "1.1"), (Trl.Get("tChestHeroInfo"), PlayerPrefs.GetString("locEN_ver")));
	}

	// loc lines with too few parts or a bad file name are skipped
	[Fact]
	public void BadLocLinesSkipped()
	{
		Start(Server("GameConfig.txt", "GameID=HexHeroes\nConfigVersion=2.0\nloc=locEN.txt 1.0 English\nloc=locEN2.txt 1.0 English Q?\nloc=locDE.txt 1.2 Deutsch Q?"));
		Assert.Equal("DE", Assert.Single(GameConfig.GetLocalizationsInfo()).languageCode);
	}
}
