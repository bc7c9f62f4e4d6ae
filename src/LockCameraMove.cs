using System;

[Serializable]
public class LockCameraMove {
	
	// While true, CameraMove ignores input and holds the camera.
	[NonSerialized] public static bool activated;
	
}
