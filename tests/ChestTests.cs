/*
 * Checks Chest behaviour: a hero in reach opening it, a non-hero getting only a message, skirmish
 * loot filled by difficulty, and removed chests saved as a string that reloads into a fresh scene.
 * NewChest places a chest on the x axis. Win and U come from MissionTests through the static
 * using.
 */
using UnityEngine;
using Xunit;
using static MissionTests;

public class ChestTests : WorldTest
{
	static Chest NewChest(float x)
	{
		Chest c = Add<Chest>("chest");
		c.transform.position = new Vector3(x, 0, 0);
		return c;
	}

	[Fact] // non-hero: message; hero: window, gold, scrolls, then undo cleared, dialog, removal
	public void HeroOpensChest()
	{
		Add<Mission>("Mission");
		TextMesh m = Win<MessageBox>(), w = Win<UI_Chest>();
		Win<Dialogue>();
		MessageBox b = m.transform.parent.GetComponent<MessageBox>();
		b.buttonYes = new GameObject("yes");
		Chest c = NewChest(0);
		c.goldMin = 10; c.goldMax = 11; c.scroll = eScroll.rage; c.scroll2 = eScroll.potionHeal; c.scroll2Count = 3;
		c.playDialog = "tD";
		FightManager.undoUnit = U(1, eParty.player);
		Frames(4);
		// The chest is at x 0 and the check comes from x 4, which counts as in reach;
		// ChestOutOfReachStays checks from z 5 and the chest stays. With false, only the hero info
		// message appears and the yes button stays hidden.
		Chest.Check(new Vector3(4, 0, 0), false);
		Assert.Equal((Trl.Get("tChestHeroInfo"), false), (m.text, b.buttonYes.activeSelf));
		Chest.Check(new Vector3(4, 0, 0), true);
		Frames(2);
		Assert.Equal(("10", 10, "3;1;103;3;"), (w.text, Mission.gold, Mission.instance.GetScrollsSave()));
		Assert.True(c && FightManager.undoUnit);
		w.transform.parent.GetComponent<UI_Chest>().OnClickClose();
		Frames(1);
		// Closing the chest window removes the chest and clears FightManager.undoUnit, then the
		// chest's playDialog opens a Dialogue.
		Assert.False(c || FightManager.undoUnit);
		Assert.True(Dialogue.IsOpen());
	}

	[Fact]
	public void ChestOutOfReachStays()
	{
		Win<UI_Chest>();
		Chest c = NewChest(0);
		Chest.Check(new Vector3(0, 0, 5), true);
		Assert.True(c && !UI_Chest.IsVisible());
	}

	[Fact]
	public void SkirmishFillsByDifficulty()
	{
		Skirmish.skirmish = true;
		Skirmish.difficulty = 1;
		Chest c = NewChest(0);
		Frames(4);
		Assert.InRange(c.scrollCount, 2, 3);
		Assert.InRange((int)c.scroll, 1, 15);
		Assert.InRange(c.scroll2Count, 1, 4);
		Assert.InRange((int)c.scroll2, 101, 112);
		Assert.Equal((50, 130), (c.goldMin, c.goldMax));
	}

	[Theory] // removals saved, then loaded into a fresh scene of the same 17 chests
	[InlineData(2, "2@0@200@", 15)]
	[InlineData(0, "0@", 17)]
	[InlineData(17, "17@0@200@400@600@800@1000@1200@1400@1600@1800@2000@2200@2400@2600@2800@3000@3200@", 0)]
	public void SavedRemovalsReload(int n, string save, int left)
	{
		Chest[] all = new Chest[17];
		for (int i = 0; i < 17; i++) all[i] = NewChest(5 * i);
		for (int i = 0; i < n; i++) Chest.Remove(all[i]);
		// Chests stand 5 units apart; the save starts with the removal count. For example,
		// removing the first two gives "2@0@200@", and removing none gives "0@".
		Assert.Equal(save, Chest.GetSaveString());
		Application.LoadLevel("m");
		for (int i = 0; i < 17; i++) NewChest(5 * i);
		Chest.LoadFromString(save);
		Assert.Equal(left, Object.FindObjectsOfType(typeof(Chest)).Length);
		Assert.Equal(save, Chest.GetSaveString());
	}
}
