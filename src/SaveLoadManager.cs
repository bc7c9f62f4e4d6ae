using UnityEngine;
using System;

[Serializable]
public class SaveLoadManager {
	
	/// <summary>
	/// True when the loaded level is MissionManager's tutorial mission (case ignored).
	/// </summary>
	public static bool IsCurrentMissionTutorial(){
		if(!MissionManager.instance)
			return false;
		return string.Equals(Application.loadedLevelName, MissionManager.instance.tutorialMission, StringComparison.OrdinalIgnoreCase);
	}
	
}
