using UnityEngine;
using System;

/// <summary>
/// Reads the mouse each frame: a drag while button 0 is held and the mouse moves, a zoom from
/// the scroll wheel.
/// </summary>
[Serializable]
public class MUI_Input : MonoBehaviour {
	
	[NonSerialized] public static bool drag;
	// Pixels the mouse moved this frame while dragging.
	[NonSerialized] public static Vector2 vDrag;
	[NonSerialized] public static bool zoom;
	[NonSerialized] public static float zoomVal;
	
	[NonSerialized] protected static Camera cam;
	[NonSerialized] private static Vector3 lastMouse;
	
	public static void SetCamera(Camera c){
		cam = c;
	}
	
	public virtual void Awake(){
		lastMouse = Input.mousePosition;
	}
	
	public virtual void Update(){
		Vector3 m = Input.mousePosition;
		Vector3 d = m - lastMouse;
		lastMouse = m;
		
		drag = Input.GetMouseButton(0) && (d.x != 0 || d.y != 0);
		vDrag = drag ? new Vector2(d.x, d.y) : new Vector2(0, 0);
		
		zoomVal = Input.GetAxis("Mouse ScrollWheel");
		zoom = zoomVal != 0;
	}
	
}
