using UnityEngine;
using System;

/// <summary>
/// Check values 3 and 4 are the zoom flags CameraMove sets by number.
/// </summary>
[Serializable]
public enum eCheck {
	RenderingHigh = 0, MissionTitles = 1, tinyScreen = 2
}

[Serializable]
public enum eSlider {
	eSound = 0
}

/// <summary>
/// UI settings kept in PlayerPrefs: checks as "MUI_check_<n>" (0/1, off by default except
/// MissionTitles), sliders as "MUI_slider_<n>" (default 1).
/// </summary>
[Serializable]
public class MUI_data {
	
	[NonSerialized] public static float scale = 1f;
	
	public static bool Get(eCheck c){
		int def = c == eCheck.MissionTitles ? 1 : 0;
		return PlayerPrefs.GetInt("MUI_check_" + (int)c, def) != 0;
	}
	
	public static void Set(int n, bool val){
		PlayerPrefs.SetInt("MUI_check_" + n, val ? 1 : 0);
	}
	
	public static float GetFloat(eSlider s){
		return PlayerPrefs.GetFloat("MUI_slider_" + (int)s, 1f);
	}
	
}
