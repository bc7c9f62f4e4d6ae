using UnityEngine;

[System.Serializable]
public class LoadingLevel {
	// The main menu scene name.
	[System.NonSerialized]
	public static string levelMainMenu = "mainmenu";
}
