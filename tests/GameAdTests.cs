/*
 * Tests GameAdScreen, which reads GameAd_ keys from GameConfig, fills the main menu button and the
 * ad window, cycles screenshots and opens the link on install. Start serves the config and image
 * files through OfferWallTests.Cfg and builds the screen while inactive, so every reference is set
 * before it starts.
 */
using UnityEngine;
using Xunit;

public class GameAdTests : WorldTest
{
	const string Keys = "GameAd_Logo=lo.png\nGameAd_Icon=ic.png\nGameAd_Title_EN=Hex\\nGo\nGameAd_Descr_EN=D\nGameAd_GoogleBundleID=com.g\nGameAd_GoogleLink=L\n";
	GameAdScreen ad;

	GameObject R(string n)
	{
		var g = new GameObject(n);
		g.AddComponent<Renderer>().material = new Material();
		return g;
	}

	/// <summary>
	/// The texture now on the screenshot renderer; tests compare it by reference to see whether the
	/// slideshow advanced.
	/// </summary>
	Texture Shot => ad.screenshotTex.renderer.material.mainTexture;

	void Start(string keys)
	{
		OfferWallTests.Cfg(keys, "ic.png", "x", "lo.png", "x", "s1.png", "x", "s2.png", "x");
		var go = new GameObject("ad");
		go.SetActive(false);
		ad = go.AddComponent<GameAdScreen>();
		ad.mainMenuGameAdButton = R("btn");
		ad.mainMenuGameAdButtonText = Add<TextMesh>("t");
		ad.windowGameAd = new GameObject("win");
		ad.logoTex = R("logo");
		ad.description = Add<TextMesh>("d");
		ad.screenshotTex = R("shot");
		go.SetActive(true);
		Frames(4);
	}

	[Fact]
	public void AdShowsButtonWindowAndCyclesScreenshots()
	{
		Start(Keys + "GameAd_Screen=s1.png\nGameAd_Screen=s2.png");
		Assert.True(ad.mainMenuGameAdButton.activeSelf && ad.mainMenuGameAdButton.renderer.material.mainTexture && ad.logoTex.activeSelf);
		Assert.Equal("Hex\nGo|D", ad.mainMenuGameAdButtonText.text + "|" + ad.description.text);
		ad.windowGameAd.SetActive(true);
		Frames(2);
		Texture first = Shot;
		Frames(17);
		Assert.True(first && Shot && Shot != first);
		ad.OnGameAdNextScreenshot();
		Frames(1);
		Assert.Equal(first, Shot);
		ad.OnGameAdInstall();
		Assert.Equal("L", Application.openedURLs[0]);
	}

	[Theory]
	[InlineData("", "GameAd_Android_Logo=lo.png\nGameAd_Android_Icon=ic.png\nGameAd_Android_Title_EN=A\nGameAd_Android_GoogleBundleID=com.a", "A")]
	[InlineData("DE", "", "Hex\nGo")]
	[InlineData("com.g", "", null)]
	public void AdKeysFallbackAndInstalledGame(string set, string keys, string title)
	{
		if (set == "DE") PlayerPrefs.SetString("Language", "DE");
		else OfferWall.FakeEditorInstall(set);
		Start(Keys + keys);
		Assert.Equal(title != null, ad.mainMenuGameAdButton.activeSelf);
		Assert.Equal(title ?? "", ad.mainMenuGameAdButtonText.text ?? "");
	}

	[Fact]
	public void ScreenshotNotFetchedKeepsCurrent()
	{
		// A screenshot entry whose file is not served never replaces the current texture, even
		// after 20 frames.
		Start(Keys + "GameAd_Screen=s1.png\nGameAd_Screen=none.png");
		ad.windowGameAd.SetActive(true);
		Frames(2);
		Texture first = Shot;
		Frames(20);
		Assert.True(first && Shot == first);
	}
}
