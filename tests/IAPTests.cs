/*
 * Covers in-app purchases: buttons showing price and owned state, purchases granting gold, gems,
 * scrolls or upgrades into the player save, the rule tying Templar items together, SKU lookup and
 * opening the market on start. Shop registers a UParam for each eUpgrade, with max level 2 and the
 * SKU equal to its name. It then activates the button last, so the button starts with every field
 * set.
 */
using System;
using UnityEngine;
using Xunit;

public class IAPTests : WorldTest
{
	static string P(string s) => IAPSku.prefix + s;

	static IAP_click_Purchase Shop(string sku)
	{
		foreach (eUpgrade u in Enum.GetValues(typeof(eUpgrade)))
		{
			UParam p = Add<UParam>("u");
			p.id = u;
			p.sku = u.ToString();
			p.maxVal = 2;
		}
		Add<IAPManager>("iap");
		var go = new GameObject("btn");
		go.SetActive(false);
		go.AddComponent<Renderer>();
		var b = go.AddComponent<IAP_click_Purchase>();
		b.sku = sku;
		b.setPriceText = Add<TextMesh>("price");
		b.setMaterialIfPurchased = new Material();
		b.callbackAfterPurchaseObjects = new GameObject[0];
		b.hideObjectsIfPurchased = new[] { new GameObject("hide") };
		b.showObjectsIfPurchased = new[] { new GameObject("show") };
		b.showObjectsIfPurchased[0].SetActive(false);
		go.SetActive(true);
		return b;
	}

	[Fact]
	public void StoreButton()
	{
		var b = Shop(P("gems_10"));
		Frames(2);
		Assert.Equal("2.49$/2.99$", b.setPriceText.text);
		// Without ApprovePurchases the click grants nothing, so gems stay at 0.
		b.Click();
		Frames(3);
		Assert.Contains(";gems=0;", Player.ExportCloudSave());
		BillingStore.SetNextPurchaseFreeBonusItem(true);
		b.UpdatePrice();
		Assert.Equal("Free bonus item!", b.setPriceText.text);
	}

	[Theory]
	[InlineData("gems_10", "gold=0;gems=10;upg=;scr=;mis=;chg=1;uid=0")]
	[InlineData("gold_500", "gold=500;gems=0;upg=;scr=;mis=;chg=1;uid=0")]
	[InlineData("scroll_rage", "gold=0;gems=0;upg=;scr=3:11;mis=;chg=1;uid=0")]
	[InlineData("RemoveAdvertisements", "gold=0;gems=0;upg=1:2;scr=;mis=;chg=1;uid=0")]
	[InlineData("unknown", "")]
	public void PaidClickGrants(string sku, string save)
	{
		var b = Shop(P(sku));
		BillingStore.ApprovePurchases(true);
		b.Click();
		Frames(3);
		// One grant leaves chg at 1 in the stored save. An unknown SKU writes no save, so the
		// stored string stays empty.
		Assert.Equal(save, PlayerPrefs.GetString(Player.saveKey));
		Assert.Equal(sku == "RemoveAdvertisements", AdsManager.adsRemoved);
	}

	[Fact]
	public void OwnedLook()
	{
		Player.SetUpgrade(eUpgrade.TemplarSword, 1);
		var b = Shop(P("TemplarSword"));
		Assert.Same(b.setMaterialIfPurchased, b.GetComponent<Renderer>().sharedMaterial);
		Assert.False(b.hideObjectsIfPurchased[0].activeSelf);
		Assert.True(b.showObjectsIfPurchased[0].activeSelf);
		BillingStore.ApprovePurchases(true);
		b.Click();
		Frames(3);
		// Clicking an upgrade that is already owned is expected to write no save.
		Assert.False(Player.HaveGameSave());
	}

	// Levels: ads, armour, sword, shield, helmet.
	[Theory]
	[InlineData("ArmourUpgrade", 0, 0, "02222")]
	[InlineData("TemplarHelmet", 2, 2, "02222")]
	[InlineData("TemplarHelmet", 2, 0, "00202")]
	[InlineData("TemplarSword", 1, 0, "00100")]
	public void TemplarRuleAndOwned(string sku, int sword, int shield, string levels)
	{
		// With sword and shield both at 2, buying the helmet yields the same full set as armour
		// bought from nothing. With the shield at 0, only the helmet rises. Buying the sword while
		// it is already 1 leaves it at 1.
		Player.SetUpgrade(eUpgrade.TemplarSword, sword);
		Player.SetUpgrade(eUpgrade.TemplarShield, shield);
		Shop(P(sku));
		IAPSku.OnPurchasedItem(IAPSku.FindItem(P(sku)));
		string got = "";
		foreach (eUpgrade u in Enum.GetValues(typeof(eUpgrade)))
			got += Player.GetUpgrade(u);
		Assert.Equal(levels, got);
	}

	[Theory]
	[InlineData("", "SKU_HEXHEROES_GOLD_500", "sku_hexheroes_gold_500")]
	[InlineData("x.", "x.sku_hexheroes_gold_500", "x.sku_hexheroes_gold_500")]
	[InlineData("x.", "sku_hexheroes_gold_500", "x.sku_hexheroes_gold_500")]
	[InlineData("", "sku_hexheroes_gold_501", null)]
	public void FindItem(string sys, string sku, string found)
	{
		// Per the rows, matching ignores case and finds a SKU given without the system prefix; an
		// unknown SKU yields null.
		IAPSku.system_prefix = sys;
		IAPSku.prefix = sys + "sku_hexheroes_";
		IAPSku.sku_hexheroes_gold_500 = IAPSku.prefix + "gold_500";
		Assert.Equal(found, IAPSku.FindItem(sku)?.sku);
	}

	[Theory]
	[InlineData("1", true, true)]
	[InlineData("0", true, false)]
	[InlineData("1", false, false)]
	public void MarketOnStart(string key, bool free, bool opens)
	{
		var cfg = new GameObject("cfg");
		cfg.SetActive(false);
		cfg.AddComponent<GameConfig>().serverUrl = Server("GameConfig.txt", "GameID=HexHeroes\nConfigVersion=2.0\nShowIAPMarketOnStart=" + key);
		cfg.SetActive(true);
		Add<IAPManager>("iap");
		BillingStore.SetNextPurchaseFreeBonusItem(free);
		Frames(2);
		var ingame = Add<UI_Ingame>("ingame");
		UI_Ingame.Hide();
		var market = new GameObject("market");
		market.SetActive(false);
		Add<BaseUI>("base").marketWindow = market;
		// The market stays shut while UI_Ingame is hidden. Once it shows, the market opens only
		// when the key is 1 and the free bonus flag is set, and opening it hides the in-game UI.
		Frames(15);
		Assert.False(market.activeSelf);
		ingame.gameObject.SetActive(true);
		Frames(2);
		Assert.Equal(opens, market.activeSelf);
		Assert.Equal(!opens, UI_Ingame.IsVisible());
	}
}
