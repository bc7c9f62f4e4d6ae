/*
 * Tests the offer wall: offers parsed from OfferWall_ keys, install detection, the open button,
 * the OfferWall_List rows and gold rewards. Keys uses ~, which Start expands to OfferWall_. Start
 * also serves the icon, fakes an install of com.s and may write a save first. List builds the item
 * prefab and window while inactive, so the list starts with all parts set.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OfferWallTests : WorldTest
{
	/// <summary>
	/// Offer s is installed and pays 10, w is a web link paying 5, g needs a gyro and n has no
	/// link. Only s and w are expected to be listed.
	/// </summary>
	const string Keys = "~ID=s\n~Name_EN=S\n~Description_EN=Ds\n~GoogleBundleID=com.s\n~GoogleLink=L1\n~Icon=i.png\n~Reward=10\n"
		+ "~ID=w\n~WWWLink=L2\n~Icon=i.png\n~Reward=5\n~ID=g\n~GoogleLink=L3\n~GyroRequired=1\n~ID=n";
	GameObject button = new GameObject("b");
	OfferWall_List list;

	internal static void Cfg(string keys, params string[] files)
	{
		var go = new GameObject("cfg");
		go.SetActive(false);
		// The file list after GameConfig.txt alternates name and content; the test's keys are
		// appended to the fixed config header.
		go.AddComponent<GameConfig>().serverUrl = Server(["GameConfig.txt", "GameID=HexHeroes\nConfigVersion=2.0\n" + keys, .. files]);
		go.SetActive(true);
	}

	OfferWallItem[] Start(bool save = true, string keys = Keys)
	{
		Cfg(keys.Replace("~", "OfferWall_"), "i.png", "x");
		OfferWall.FakeEditorInstall("com.s");
		if (save) Player.SaveImmediatelyAfterImportantChange();
		Add<OfferWall>("wall");
		Add<OfferWall_OpenButton>("open").button = button;
		Frames(5);
		return OfferWall.instance.GetOfferItems();
	}

	void List()
	{
		var win = new GameObject("win");
		win.SetActive(false);
		list = win.AddComponent<OfferWall_List>();
		var p = list.itemPrefab = new OfferWallItemObject();
		p.group = new GameObject("row");
		TextMesh C(string n, GameObject parent) => Add<TextMesh>(n, parent);
		C("bt", p.button = new GameObject("btn"));
		p.button.transform.parent = p.group.transform;
		p.icon = C("icon", p.group).gameObject;
		p.icon.AddComponent<Renderer>().material = new Material();
		p.name = C("name", p.group);
		p.installInfo = C("info", p.group);
		p.descriptionButton = C("desc", p.group).gameObject;
		p.nextPos = new GameObject("next");
		p.nextPos.transform.position = new Vector3(0, -1, 0);
		list.anchorItems = Add<MUI_Scroll>("items", win).gameObject;
		list.anchorCenter = new GameObject("center");
		list.descriptionText = C("dt", list.descriptionGroup = new GameObject("dg"));
		list.buttonBack = new GameObject("back");
		win.SetActive(true);
		Frames(2);
	}

	Transform Row(int i) => list.anchorItems.transform.GetChild(i);
	string Text(int i, string n) => ((TextMesh)Row(i).Find(n).GetComponent(typeof(TextMesh))).text;
	int Rows => list.anchorItems.transform.childCount;

	[Theory, InlineData(true), InlineData(false)]
	public void OffersReadAndCheckedButtonNeedsSave(bool save)
	{
		var o = Start(save);
		Assert.Equal("s w", string.Join(" ", o.Select(x => x.id)));
		Assert.True(o[0].installed && !o[1].installed && o[1].installedCheckReceived);
		// The open button shows only when a game save exists.
		Assert.Equal(save, button.activeSelf);
	}

	[Fact]
	public void ListShowsRowsIconsAndDescription()
	{
		Start();
		List();
		Assert.Equal(2, Rows);
		Assert.Equal("S|Get your 10 gold reward|Get reward|Open the page to get 5 gold|Open",
			string.Join("|", Text(0, "name"), Text(0, "info"), Text(0, "btn/bt"), Text(1, "info"), Text(1, "btn/bt")));
		Renderer icon = (Renderer)Row(1).Find("icon").GetComponent(typeof(Renderer));
		Assert.True(icon.enabled && icon.material.mainTexture);
		Assert.Equal(4f, list.anchorItems.GetComponent<MUI_Scroll>().size.y);
		list.OnClickShowDescription(0);
		Assert.True(list.descriptionGroup.activeSelf && list.descriptionText.text == "Ds");
	}

	[Fact]
	public void InstallOpensLinkThenRewardGivesGold()
	{
		Start();
		List();
		// Opening w's web link turns its button into Get reward. Each reward click removes its
		// row, and after both clicks the save holds 10 + 5 = 15 gold and the open button is
		// hidden.
		list.OnClickInstall(1);
		Frames(10);
		Assert.Equal("L2", Application.openedURLs.Single());
		Assert.Equal("Get reward", Text(1, "btn/bt"));
		list.OnClickInstall(0);
		Assert.Equal(1, Rows);
		Assert.True(button.activeSelf);
		list.OnClickInstall(0);
		Frames(1);
		Assert.StartsWith("gold=15;", PlayerPrefs.GetString(Player.saveKey));
		Assert.False(button.activeSelf);
	}

	[Fact]
	public void KeysBeforeIdSkippedAndLanguageFallsBackToEN()
	{
		PlayerPrefs.SetString("Language", "DE");
		var o = Start(true, "~Reward=9\n~ID=a\n~Name_EN=E\n~Name_DE=D\n~Description_EN=x\\ny\n~WWWLink=L\n"
			+ "~ID=b\n~Name_DE=D\n~Name_EN=E\n~WWWLink=L");
		// The leading Reward comes before any ID, so it is reported and dropped, leaving reward 0.
		// DE names win, EN is the fallback, and the escaped \n becomes a newline.
		Assert.Equal("Missing OfferWall_ID in GameConfig", Debug.lastError);
		Assert.Equal("D x\ny 0 D", string.Join(" ", o[0].name, o[0].description, o[0].goldReward, o[1].name));
	}

	[Fact]
	public void RewardedOfferSkippedAndBadRowIndexIgnored()
	{
		// An offer already rewarded is left out, so only w remains at row 0. Rows 1 and -1 are out
		// of range and are ignored without opening anything.
		PlayerPrefs.SetInt("OfferRewarded_s", 10);
		Start();
		List();
		Assert.Equal(1, Rows);
		Assert.Equal("Open", Text(0, "btn/bt"));
		list.OnClickInstall(1);
		list.OnClickInstall(-1);
		list.OnClickShowDescription(1);
		Frames(10);
		Assert.Empty(Application.openedURLs);
		Assert.False(list.descriptionGroup.activeSelf);
	}
}
