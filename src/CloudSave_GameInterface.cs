/*
 * Declares, as abstract methods on a MonoBehaviour, everything the cloud save code needs from the
 * game: identifiers, UI hooks, a sound and the save itself. Saves travel as strings:
 * ExportGameSave yields one, ImportGameSave applies one, GetSavePreview describes one, and
 * CompareSave ranks two of them with a CompareSaveResult.
 */
using UnityEngine;

/// <summary>
/// What the cloud save system asks of the game; CloudSave_Game answers it.
/// </summary>
[System.Serializable]
public abstract class CloudSave_GameInterface : MonoBehaviour {
	public abstract string GetTextsLanguageID();
	public abstract string GetGameID();
	public abstract string GetGameVersion();
	public abstract void BackToMainMenuScene();
	public abstract string GetSaveName();
	public abstract GameObject GetCloudStatusLineObject();
	public abstract bool CanSendChangedLocalSaveInCurrentLevel();
	public abstract bool ShowCloudSavesConflictMessageBox();
	public abstract void PlaySound(SoundType sndType);
	public abstract void OnShowCloudScreens();
	public abstract bool IsShowImportFromOldCloudButton();
	public abstract void OnImportFromOldCloud();
	public abstract bool IsShowFirstTimeLoginImportOldCloudMessage();
	public abstract uint GetSaveCloudUserId();
	public abstract string ExportGameSave();
	public abstract void ImportGameSave(string cloudSave);
	public abstract void DeleteLocalSaveOnRegister();
	public abstract string GetSavePreviewLabels();
	public abstract string GetSavePreview(string save);
	public abstract CompareSaveResult CompareSave(string save1, string save2);
}
