/*
 * Exercises CloudSave_Game: exporting and importing the player save, comparing two save strings,
 * and the scene glue that finds UI objects by name under MUI_Camera, plays a sound and changes
 * scene. Child builds named TextMesh children so that the nested path MainScreen, Anchor Lower
 * Right, Cloud_Status_Text exists for lookup.
 */
using UnityEngine;
using Xunit;

public class CloudSaveTests : WorldTest
{
	static GameObject Child(GameObject p, string n) => Add<TextMesh>(n, p).gameObject;

	[Fact]
	public void SaveRoundTrip()
	{
		var cs = Add<CloudSave_Game>("cloud");
		Player.AddGold(120);
		Player.AddGems(5);
		Player.SetUpgrade(eUpgrade.RemoveAdvertisements, 1);
		Player.GetScrolls().AddScroll(eScroll.rage, 11);
		string save = cs.ExportGameSave();
		Player.SaveImmediatelyAfterImportantChange();
		Assert.True(Player.HaveGameSave());
		// Deleting the local save is expected to clear HaveGameSave. The import that follows
		// therefore restores from the exported string alone, and a second export must match it
		// exactly.
		cs.DeleteLocalSaveOnRegister();
		Assert.False(Player.HaveGameSave());
		cs.ImportGameSave(save);
		Assert.Equal(save, cs.ExportGameSave());
		// The imported RemoveAdvertisements upgrade is expected to switch ads off again.
		Assert.True(AdsManager.adsRemoved);
		Assert.Equal("120\n5\n0", cs.GetSavePreview(save));
	}

	[Theory]
	[InlineData(" ", "", CompareSaveResult.TheyAreEqual)]
	[InlineData(" ", "gold=1", CompareSaveResult.OtherIsGreater)]
	[InlineData("gold=1", " ", CompareSaveResult.ThisIsGreater)]
	[InlineData("gold=9;chg=3", "gold=1;chg=5", CompareSaveResult.OtherIsGreater)]
	[InlineData("chg=5", "gold=9;chg=3", CompareSaveResult.ThisIsGreater)]
	[InlineData("gold=1;chg=3", "gold=2;chg=3", CompareSaveResult.TheyAreEqual)]
	public void CompareSave(string a, string b, CompareSaveResult r)
	{
		Assert.Equal(r, Add<CloudSave_Game>("cloud").CompareSave(a, b));
	}

	[Fact]
	public void MainMenuGlue()
	{
		Application.LoadLevel("mainmenu");
		var cam = new GameObject("MUI_Camera");
		var line = Child(Child(Child(cam, "MainScreen"), "Anchor Lower Right"), "Cloud_Status_Text");
		var box = Child(cam, "CloudConflictMessage");
		box.SetActive(false);
		var snd = Add<MUI_Sound>("snd");
		snd.clips = new[] { new AudioClip(), new AudioClip() };
		var cs = Add<CloudSave_Game>("cloud");
		Assert.True(CloudSave_Game.IsCloudEnabled());
		Assert.Same(line, cs.GetCloudStatusLineObject());
		Assert.True(cs.ShowCloudSavesConflictMessageBox());
		Assert.True(box.activeSelf);
		cs.PlaySound(SoundType.CloudSaveConflict);
		var a = snd.GetComponent<AudioSource>();
		Assert.Equal(1, a.playCount);
		Assert.Same(snd.clips[0], a.clip);
		// Setting testVersionWithoutSaves turns cloud saving off even in the main menu.
		Platform.testVersionWithoutSaves = true;
		Assert.False(CloudSave_Game.IsCloudEnabled());
	}

	[Theory]
	[InlineData("loading", false)]
	[InlineData("level_1", true)]
	public void OutsideMainMenu(string level, bool send)
	{
		Application.LoadLevel(level);
		var box = Child(new GameObject("MUI_Camera"), "CloudConflictMessage");
		box.SetActive(false);
		var cs = Add<CloudSave_Game>("cloud");
		Assert.False(cs.ShowCloudSavesConflictMessageBox());
		Assert.False(box.activeSelf);
		Assert.Equal(send, cs.CanSendChangedLocalSaveInCurrentLevel());
		cs.BackToMainMenuScene();
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}
}
