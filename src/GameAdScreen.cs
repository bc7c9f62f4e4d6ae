/*
 * Shows a config-driven cross-promotion ad for another game. Start reads GameConfig and, if an ad
 * is defined, spawns a CheckAppInstalled object. The ad starts only when that check reports the
 * game is not installed. Textures are fetched lazily into a static cache, and Update polls the
 * cache every frame. It activates the menu button, logo and screenshot once their textures arrive,
 * then cycles the screenshots while the window is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GameAdScreen : MonoBehaviour
{
	public	GameObject	mainMenuGameAdButton;
	public	TextMesh	mainMenuGameAdButtonText;
	public	GameObject	windowGameAd;
	public	GameObject	logoTex;
	public	TextMesh	description;
	public	GameObject	screenshotTex;
	public	float		screenshotShowTime = 1.5f;

	protected	string			configTitleText = string.Empty;
	protected	string			configIconFile = string.Empty;
	protected	string			configLogoFile = string.Empty;
	protected	string			configDescrText = string.Empty;
	/// <summary>
	/// Screenshot file names, shown in order and cycled in Update; an empty array means no
	/// screenshot is ever shown.
	/// </summary>
	protected	string[]		configScreenFiles = new string[0];
	protected	string			configBundleID = string.Empty;
	protected	string			configInstallLink = string.Empty;
	protected	bool			configPulseIcon;
	protected	bool			configPulseTitle;
	protected	bool			initialized;
	protected	bool			checkingInstalled;
	protected	bool			gameIsInstalled;
	/// <summary>
	/// Set once StartGameAd runs; until then Update does nothing.
	/// </summary>
	protected	bool			gameAdStarted;
	
	protected	float			lastShowScreenshotTime = 0.0f;
	protected	int				currScreenshotIndex = 0;
	protected	bool			screensDownloading;
	
	/// <summary>
	/// Static cache shared by every instance and kept across scene loads; each entry pairs a file
	/// name with its texture, which stays null until the download finishes.
	/// </summary>
	protected static List<OfferTextureCache>	textureCache = new List<OfferTextureCache>();
	
	// Use this for initialization
	public virtual void Awake ()
	{
		// The button and its title stay hidden until the icon texture has downloaded.
		mainMenuGameAdButton.SetActive(false);
		mainMenuGameAdButtonText.gameObject.SetActive(false);
	}

	// Use this for initialization
	public virtual void Start ()
	{
		// Config may arrive after Start, so a failed Initialize is retried from the download
		// callback.
		GameConfig.RegisterConfigValuesDownloadedCallback( OnGameConfigUpdated );
		initialized = Initialize();
	}

	public virtual void OnDestroy()
	{
		GameConfig.UnregisterConfigValuesDownloadedCallback( OnGameConfigUpdated );
	}
	
	public virtual void OnGameConfigUpdated()
	{
		if( !initialized )
			initialized = Initialize();
	}
	
	public virtual bool ReadConfig()
	{
		string prefix = "GameAd_";
		// Platform-specific keys are tried first; if no "GameAd_Android_Logo" exists, the plain
		// "GameAd_" keys are used instead.
		prefix += "Android_";
		if( !GameConfig.HaveConfigValue(prefix + "Logo") )
		{
			prefix = "GameAd_";
		}
		
		if( !GameConfig.HaveConfigValue(prefix + "Logo") )
			return false;
		
		// Read config file (the version from GameConfig, should not exist local one yet)
		configTitleText = GameConfig.GetConfigValue(prefix + "Title_" + Trl.GetLanguage());
		// An empty translation falls back to the English title.
		if( configTitleText.Length == 0 )
			configTitleText = GameConfig.GetConfigValue(prefix + "Title_" + "EN");
		// Config stores line breaks as the two characters backslash and n, which are turned into
		// real newlines here.
		configTitleText = configTitleText.Replace("\\n", "\n");
		
		configIconFile = GameConfig.GetConfigValue(prefix + "Icon");

		configDescrText = GameConfig.GetConfigValue(prefix + "Descr_" + Trl.GetLanguage());
		if( configDescrText.Length == 0 )
			configDescrText = GameConfig.GetConfigValue(prefix + "Descr_" + "EN");
		configDescrText = configDescrText.Replace("\\n", "\n");

		configLogoFile = GameConfig.GetConfigValue(prefix + "Logo");
		configScreenFiles = GameConfig.GetConfigValues(prefix + "Screen");
		
		configPulseIcon= GameConfig.GetConfigValueAsBool(prefix + "PulseIcon");
		configPulseTitle = GameConfig.GetConfigValueAsBool(prefix + "PulseTitle");
		
		if( Platform.google )
		{
			configBundleID = GameConfig.GetConfigValue(prefix+"GoogleBundleID");
			configInstallLink = GameConfig.GetConfigValue(prefix+"GoogleLink");
		}
		else if( Platform.amazonAppstore )
		{
			configBundleID = GameConfig.GetConfigValue(prefix+"AmazonAppstoreBundleID");
			configInstallLink = GameConfig.GetConfigValue(prefix+"AmazonAppstoreLink");
		}
		else if( Platform.amazonUnderground )
		{
			configBundleID = GameConfig.GetConfigValue(prefix+"AmazonUndergroundBundleID");
			configInstallLink = GameConfig.GetConfigValue(prefix+"AmazonUndergroundLink");
		}
		
		// If the ad requires a gyroscope, it is skipped on devices lacking a gyroscope or
		// accelerometer.
		if( GameConfig.GetConfigValueAsBool(prefix+"GyroRequired") )
			if( !SystemInfo.supportsGyroscope || !SystemInfo.supportsAccelerometer )
				return false;
		
		// Without a bundle ID for the current store, no ad is shown.
		return configBundleID.Length > 0;
	}
	
	public virtual bool Initialize()
	{
		if( !ReadConfig() )
			return false;

		checkingInstalled = true;
		GameObject go = new GameObject();
		go.name = "CheckAppInstalled " + configBundleID;
		CheckAppInstalled check = go.AddComponent<CheckAppInstalled>();
		check.bundleID = configBundleID;
		// The result arrives later through this callback, which starts the ad only when the game
		// is not installed.
		check.resultCallback = OnCheckAppInstalledResult;
		
		return true;
	}

	protected virtual void OnCheckAppInstalledResult(CheckAppInstalled check)
	{
		checkingInstalled = false;
		gameIsInstalled = check.isInstalled;
		
		if( gameIsInstalled )
			return;
		
		StartGameAd();
	}

	public virtual void StartGameAd()
	{
		gameAdStarted = true;

		// Setup window components
		windowGameAd.SetActive(true);
		// The window is activated just long enough to set the description and send TextChanged,
		// then hidden again.
		description.text = configDescrText;
		description.gameObject.SendMessage("TextChanged");
		windowGameAd.SetActive(false);

		// Hide textures
		logoTex.gameObject.SetActive(false);
		screenshotTex.gameObject.SetActive(false);
		
		// Start downloading textures
		GetTexture(configIconFile);
		GetTexture(configLogoFile);
	}

	/// <summary>
	/// Returns the cached texture, or null while a download is pending. On a cache miss it starts a
	/// download and returns null, so callers poll again on later frames. Matching ignores letter
	/// case.
	/// </summary>
	public virtual Texture GetTexture(string file)
	{
		// Try to find in the cache
		for( int i = 0; i < textureCache.Count; i ++ )
			if( string.Equals(file, textureCache[i].iconFile, System.StringComparison.OrdinalIgnoreCase) )
				return textureCache[i].iconTexture;
		
		// Start downloading
		StartCoroutine(StartDownloadingTexture(file));
		
		return null;
	}

	public virtual IEnumerator StartDownloadingTexture(string file)
	{
		// Add in the cache
		textureCache.Add(new OfferTextureCache());
		// The entry is added before downloading, so repeated calls for the same file do not start
		// duplicate downloads.
		int		ind = textureCache.Count - 1;
		textureCache[ind].iconFile = file;
		
		// Without a GameConfig instance, the entry stays without a texture and later lookups keep
		// returning null.
		if( !GameConfig.instance )
			yield break;
		Debug.Log("Downloading texture from " + CloudSave_Utils.GetUrlWithSecureProtocol(GameConfig.instance.serverUrl) + "/" + file);

		WWW www = new WWW(CloudSave_Utils.GetUrlWithSecureProtocol(GameConfig.instance.serverUrl) + "/" + file);
		yield return www;
		
		// On failure the entry also stays textureless, and no new download is started for that
		// file.
		if( !string.IsNullOrEmpty(www.error) )
		{
			Debug.Log("Downloading texture " + GameConfig.instance.serverUrl + "/" + file + " failed");
			yield break;
		}
		
		Debug.Log("Texture " + GameConfig.instance.serverUrl + "/" + file + " downloaded");
		textureCache[ind].iconTexture = www.texture;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		Texture			tex = null;
		
		if( !gameAdStarted )
			return;
		
		// Setup MainMenu button
		if( !mainMenuGameAdButton.activeSelf )
		{
			// Each frame while the button is hidden, the icon is polled; the title text and pulse
			// effects are set up only when the icon exists.
			tex = GetTexture(configIconFile);
			if( tex )
			{
				// Initialize Mainmenu button
				mainMenuGameAdButtonText.gameObject.SetActive(true);
				mainMenuGameAdButtonText.text = configTitleText;
				mainMenuGameAdButtonText.gameObject.SendMessage("TextChanged");

				mainMenuGameAdButton.SetActive(true);
				mainMenuGameAdButton.gameObject.renderer.material.mainTexture = tex;

				Component comp = mainMenuGameAdButtonText.GetComponent("MUI_effect_Pulse");
				if( comp )
					((MonoBehaviour)comp).enabled = configPulseTitle;
					
				comp = mainMenuGameAdButton.GetComponent("MUI_effect_Pulse");
				if( comp )
					((MonoBehaviour)comp).enabled = configPulseIcon;
			}
		}

		// Setup window elements
		if( !logoTex.gameObject.activeSelf )
		{
			tex = GetTexture(configLogoFile);
			if( tex )
			{
				logoTex.gameObject.SetActive(true);
				logoTex.gameObject.renderer.material.mainTexture = tex;
				logoTex.gameObject.renderer.material.SetTexture("_AlphaTex", tex);
			}
		}

		// The first screenshot is shown as soon as it arrives; from then on the other branch
		// handles cycling.
		if( !screenshotTex.gameObject.activeSelf )
		{
			if( configScreenFiles.Length > 0 )
			{
				tex = GetTexture(configScreenFiles[0]);
				if( tex )
				{
					screenshotTex.gameObject.SetActive(true);
					screenshotTex.gameObject.renderer.material.mainTexture = tex;
					currScreenshotIndex = 0;
				}
			}
		}
		else if( windowGameAd.activeSelf )
		{
			// The remaining screenshots are requested in one batch the first time the window is
			// open.
			if( !screensDownloading )
			{
				screensDownloading = true;
				for( int i = 0; i < configScreenFiles.Length; i ++ )
					GetTexture(configScreenFiles[i]);
			}
			
			// A zero timer marks cycling as stopped; it is reset to zero whenever the window is
			// closed.
			if( lastShowScreenshotTime == 0 )
				lastShowScreenshotTime = Time.time;
			
			if( Time.time - lastShowScreenshotTime > screenshotShowTime )
			{
				if( configScreenFiles.Length > 0 )
				{
					// Wraps around the list: with 3 screenshots and index 2, the next index is
					// (2+1)%3 = 0. If that texture has not arrived, the same screenshot stays up
					// and the step is retried next frame.
					int		ind = (currScreenshotIndex + 1) % configScreenFiles.Length;
					tex = GetTexture(configScreenFiles[ind]);
					
					if( tex != null )
					{
						screenshotTex.gameObject.renderer.material.mainTexture = tex;
						currScreenshotIndex = ind;
						lastShowScreenshotTime = Time.time;
					}
				}
			}
		}
		else
			lastShowScreenshotTime = 0;
	}
	
	public virtual void OnGameAdInstall()
	{
		Application.OpenURL(configInstallLink);
	}
	
	public virtual void OnGameAdNextScreenshot()
	{
		// Moving the timer back one full interval makes the next Update advance; this has no
		// effect while cycling is stopped (timer 0).
		if( lastShowScreenshotTime > 0 )
			lastShowScreenshotTime = Time.time - screenshotShowTime;
	}

}
