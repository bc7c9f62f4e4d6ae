/*
 * Implements the cloud-save game hooks by routing each request to the game's own systems. Save
 * export, import, preview and compare go to Player. Scene changes go to LoadingLevel. Conflict and
 * status UI are looked up under the "MUI_Camera" object. Identity values come from static fields
 * and the current language.
 */
using UnityEngine;


[System.Serializable]
public class CloudSave_Game : CloudSave_GameInterface
{
	public static string gameID = "HexHeroes";	// Short string ID for cloud saves
	public static string gameVersion = "1.0.0.0";
	
	public static bool IsCloudEnabled()
	{
		// Cloud saving is off exactly when the platform is a test build without saves.
		return !Platform.testVersionWithoutSaves;
	}
	
	public override string GetTextsLanguageID()
	{
		return Trl.GetLanguage();
	}
	
	public override string GetGameID()
	{
		return gameID;
	}
	
	public override string GetGameVersion()
	{
		return gameVersion;
	}
			
	public override void BackToMainMenuScene()
	{
		Application.LoadLevel(LoadingLevel.levelMainMenu);
	}
	
	public override string GetSaveName()
	{
		return "gameplay";
	}
	
	public override GameObject GetCloudStatusLineObject()
	{
		// Returns null whenever the menu camera or the full child path is absent, for example
		// outside the main menu scene.
		GameObject mmObj = GameObject.Find("MUI_Camera");
		if( !mmObj )
			return null;

		Transform tr = mmObj.transform.Find("MainScreen/Anchor Lower Right/Cloud_Status_Text");
		return tr ? tr.gameObject : null;
	}

	public override bool CanSendChangedLocalSaveInCurrentLevel()
	{
		// Local changes are held back only while the level named "loading" (any letter case) is
		// active.
		return !string.Equals(Application.loadedLevelName, "loading", System.StringComparison.OrdinalIgnoreCase);
	}

	public override bool ShowCloudSavesConflictMessageBox()
	{
		// The conflict box can only appear in the main menu scene; a false return in any other
		// case means nothing was shown.
		if( !string.Equals(Application.loadedLevelName, "mainmenu", System.StringComparison.OrdinalIgnoreCase) )
			return false;
			
		GameObject mmObj = GameObject.Find("MUI_Camera");
		if( !mmObj )
			return false;
		
		Transform tr = mmObj.transform.Find("CloudConflictMessage");
		if( !tr )
			return false;

		// All menus are hidden before the conflict message is activated; a missing receiver is
		// tolerated.
		Component showHideMenuComp = mmObj.GetComponent("MUI_setup_ShowHide");
		if( showHideMenuComp )
			showHideMenuComp.SendMessage("MUISetupHideAll", true, SendMessageOptions.DontRequireReceiver);

		tr.gameObject.SetActive(true);
		
		return true;
	}
	
	public override void PlaySound(SoundType sndType)
	{
		if( sndType == SoundType.CloudSaveConflict )
		{
			MUI_Sound.Play(eSoundMUI.OpenMsg);
		}
	}

	public override void OnShowCloudScreens()
	{
	}
	
	public override bool IsShowImportFromOldCloudButton()
	{
		return false;
	}

	public override void OnImportFromOldCloud()
	{
	}
	
	public override bool IsShowFirstTimeLoginImportOldCloudMessage()
	{
		return false;
	}

	public override uint GetSaveCloudUserId()
	{
		return Player.GetSaveCloudUserId();
	}
	
	public override string ExportGameSave()
	{
		return Player.ExportCloudSave();
	}
	
	public override void ImportGameSave(string cloudSave)
	{
		// The removed-ads state is refreshed only after the imported save has replaced the player
		// data.
		Player.ImportCloudSave(cloudSave);
		AdsManager.UpdateRemovedAds();
	}
	
	public override void DeleteLocalSaveOnRegister()
	{
		Player.DeleteSaveOnRegisterNewCloudAccount();
	}
	
	public override string GetSavePreviewLabels()
	{
		return Player.GetSavePreviewLabels();
	}
	
	public override string GetSavePreview(string save)
	{
		return Player.GetSavePreview(save);
	}
	
	public override CompareSaveResult CompareSave(string save1, string save2)
	{
		// Whitespace is trimmed so that saves differing only in padding compare equal. An empty
		// save always loses to a non-empty one: "" against "abc" gives OtherIsGreater.
		save1 = save1.Trim();
		save2 = save2.Trim();
		if( save1 == save2 )
			return CompareSaveResult.TheyAreEqual;
		else if( save1.Length == 0 )
			return save2.Length > 0 ? CompareSaveResult.OtherIsGreater : CompareSaveResult.TheyAreEqual;
		else if( save2.Length == 0 )
			return save1.Length > 0 ? CompareSaveResult.ThisIsGreater : CompareSaveResult.TheyAreEqual;

		// Only two non-empty, differing saves reach Player's own comparison.
		return Player.CompareSave(save1, save2);
	}

}
