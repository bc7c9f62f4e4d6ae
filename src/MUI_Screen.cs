/*
 * Gives the screen height in pixels as a static property read straight from Screen.
 */
using UnityEngine;
using System;

[Serializable]
public class MUI_Screen {
	
	public static int height { get { return Screen.height; } }
	
}
