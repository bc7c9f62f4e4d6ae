/*
 * Drives a camera that orbits a pivot. Drag and zoom input move a target point held inside x/z
 * bounds, Update eases the pivot toward that point, and Clamp places the camera behind the pivot
 * at a tilt and distance set by zoom. Static fields expose the transforms, the target and the zoom
 * to other code through the single instance stored in Awake. Start waits eight frames, then
 * computes the bounds either from unit positions or from fixed menu values. LookAt, SavePos and
 * RestorePos let callers redirect the target.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class CameraMove : MonoBehaviour
{
	[System.NonSerialized]
	public static Transform t;
	[System.NonSerialized]
	public static Transform tp;
	[System.NonSerialized]
	public static Vector3 moveToPos;
	public float y = 3f;
	public float newY = 5f;
	public Transform pivot;
	public bool menu;
	public Transform compass;
	[System.NonSerialized]
	private static Vector3 min;
	[System.NonSerialized]
	private static Vector3 max;
	[System.NonSerialized]
	public static float zoom = 0.5f;
	[System.NonSerialized]
	private static CameraMove instance;
	[System.NonSerialized]
	public static bool locZoom;
	private float dumper = 9f;
	private bool testingFreeCamera = false;
	private bool freeCameraFastSwitch = false;
	private Vector3 freeCameraStartDrag;
	private float freeCameraMulKbdxz = 1f;
	private float freeCameraMulKbdy = 1f;
	[System.NonSerialized]
	private static Vector3 savePos;
	public virtual void Awake()
	{
		instance = this;
		zoom = 0.3f;
		GameObject lookHere = GameObject.Find("LookHere");
		if (lookHere)
		{
			pivot.position = lookHere.transform.position;
			Object.Destroy(lookHere);
		}
		// These bounds are a 100 by 100 square around the pivot, kept until Start replaces them.
		min = pivot.position - new Vector3(50, 0, 50);
		max = pivot.position + new Vector3(50, 0, 50);
		t = transform;
		tp = pivot.transform;
		moveToPos = pivot.position;
		MUI_Input.SetCamera(GetComponent<Camera>());
		Clamp();
	}
	
	public virtual void RotateCamera()
	{
		pivot.Rotate(0, 45, 0);
		compass.Rotate(0, 0, 45);
	}
	
	public virtual void RotateCameraL()
	{
		pivot.Rotate(0, -45, 0);
		compass.Rotate(0, 0, -45);
	}
	
	public virtual IEnumerator Start()
	{
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		if (menu)
		{
			UpdateBoundariesMenu();
		}
		else
		{
			UpdateBoundaries();
		}
		Clamp();
	}
	
	public static void LookAt(Vector3 pos)
	{
		moveToPos = pos;
		instance.newY = pos.y;
		// A lower dumper makes the pivot glide more slowly toward a requested spot than it does
		// while dragging.
		instance.dumper = 3f;
		instance.Clamp();
	}
	
	public static void SavePos()
	{
		savePos = moveToPos;
	}
	
	public static void RestorePos()
	{
		moveToPos = savePos;
		instance.dumper = 3f;
	}
	
	public virtual void Update()
	{
		if (LockCameraMove.activated) return;
		if (!Dialogue.IsOpen())
		{
			if (MUI_Input.drag && !BuildBaseWindow.drag)
			{
				dumper = 9f;
				// Drag speed grows with zoom, so panning covers more ground when zoomed out. For
				// example, zoom 0.5 on a 1000-pixel-high screen gives (9 + 12.5) / 1000 * 1.5,
				// about 0.032 world units per pixel.
				float koef = (9f + zoom * 25) / MUI_Screen.height;
				koef *= 1.5f;
				moveToPos -= MUI_Input.vDrag.x * koef * pivot.right;
				moveToPos -= MUI_Input.vDrag.y * koef * pivot.forward;
				// The target height follows the map height near the pivot, and only x and z are
				// clamped to the bounds.
				newY = Map.GetHMax(pivot.position, 15);
				moveToPos.x = Mathf.Clamp(moveToPos.x, min.x, max.x);
				moveToPos.z = Mathf.Clamp(moveToPos.z, min.z, max.z);
			}
			if (MUI_Input.zoom && !locZoom)
			{
				zoom -= MUI_Input.zoomVal * 0.2f;
				Clamp();
			}
		}
		// y steps toward newY by at most 0.9 per frame and stops within 1 unit of it, which leaves
		// a dead band so small height changes cause no motion.
		if (y > newY + 1)
		{
			y -= Mathf.Min(0.9f, Time.deltaTime * 9);
		}
		else if (y < newY - 1)
		{
			y += Mathf.Min(0.9f, Time.deltaTime * 9);
		}
		moveToPos.y = y;
		if ((t.parent.position - moveToPos).sqrMagnitude > 0.01f)
		{
			// The lerp factor is deltaTime times dumper, so with dumper at 9 and 60 frames per
			// second the pivot covers about 15% of the remaining gap each frame.
			pivot.position = Vector3.Lerp(pivot.position, moveToPos, Time.deltaTime * dumper);
		}
	}
	
	public virtual void Clamp()
	{
		// At zoom 0 the tilt is 45 degrees and the distance is 7 / scale; at zoom 1 they are 65
		// degrees and 35 / scale; at 0.5 they are 55 degrees and 21 / scale.
		zoom = Mathf.Clamp(zoom, 0, 1);
		if (MUI_data.Get(eCheck.tinyScreen))
		{
			MUI_data.Set(3, zoom <= 0.3f);
			MUI_data.Set(4, false);
		}
		else
		{
			MUI_data.Set(3, zoom < 0.7f);
			MUI_data.Set(4, zoom <= 0.3f);
		}
		if (menu)
		{
			Vector3 angles = transform.localEulerAngles;
			angles.x = 80;
			transform.localEulerAngles = angles;
		}
		else
		{
			Vector3 angles = transform.localEulerAngles;
			angles.x = 45 + zoom * 20;
			transform.localEulerAngles = angles;
		}
		transform.position = pivot.position - transform.forward * (7 + zoom * 28) / MUI_data.scale;
	}
	
	public static void UpdateBoundaries()
	{
		Unit[] units = UnitManager.GetUnits(eParty.player);
		if (units == null)
		{
			return;
		}
		// The bounds first collapse to their current centre, then grow to enclose every player and
		// friend unit, then widen by a 30-unit margin. If there is no player list, the old bounds
		// stay.
		Vector3 center = (min + max) / 2;
		min = center;
		max = center;
		foreach (Unit unit in units)
		{
			max.x = Mathf.Max(max.x, unit.transform.position.x);
			min.x = Mathf.Min(min.x, unit.transform.position.x);
			max.z = Mathf.Max(max.z, unit.transform.position.z);
			min.z = Mathf.Min(min.z, unit.transform.position.z);
		}
		units = UnitManager.GetUnits(eParty.friend);
		if (units != null)
		{
			foreach (Unit unit in units)
			{
				max.x = Mathf.Max(max.x, unit.transform.position.x);
				min.x = Mathf.Min(min.x, unit.transform.position.x);
				max.z = Mathf.Max(max.z, unit.transform.position.z);
				min.z = Mathf.Min(min.z, unit.transform.position.z);
			}
		}
		max += new Vector3(30, 0, 30);
		min -= new Vector3(30, 0, 30);
	}
	
	public static void UpdateBoundariesMenu()
	{
		max = new Vector3(170, 0, 120);
		min = new Vector3(35, 0, 25);
	}
}
