using System;

[Serializable]
public class BuildBaseWindow {
	
	// True while the build window takes the drag, so the camera does not pan.
	[NonSerialized] public static bool drag;
	
}
