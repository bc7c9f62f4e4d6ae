/*
 * Drives CameraMove with simulated mouse drags and scroll-wheel input in a small scene of map
 * tiles and units, then checks where the pivot ends up, the camera pitch and distance, and two
 * MUI_data flags. Start builds the scene and activates the camera object only after pivot, compass
 * and menu are assigned. Drag and Wheel each hold an input for a single frame and then release it.
 * Near compares x and z within 0.2.
 */
using UnityEngine;
using Xunit;

public class CameraTests : WorldTest
{
	CameraMove cam;
	Transform pivot, compass;

	/// <summary>
	/// Tiles sit at (5,2,0), (3,9,3) and (100,30,100), and units at x/z (10,0), (-20,40) and
	/// (200,200). With players false the loop starts at 1, so the eParty 0 unit at (10,0) is left
	/// out.
	/// </summary>
	void Start(bool players = true, bool menu = false)
	{
		Add<MUI_Input>("in");
		Map map = Add<Map>("map");
		foreach (Vector3 p in new[] { new Vector3(5, 2, 0), new Vector3(3, 9, 3), new Vector3(100, 30, 100) })
		{
			Transform t = new GameObject("tile").transform;
			t.parent = map.transform;
			t.position = p;
		}
		for (int i = players ? 0 : 1; i < 3; i++)
		{
			Unit u = Add<Unit>("u");
			u.party = (eParty)i;
			u.transform.position = new Vector3(new[] { 10, -20, 200 }[i], 0, new[] { 0, 40, 200 }[i]);
		}
		pivot = new GameObject("pivot").transform;
		compass = new GameObject("compass").transform;
		GameObject go = new GameObject("cam");
		go.transform.parent = pivot;
		go.SetActive(false);
		go.AddComponent<Camera>();
		cam = go.AddComponent<CameraMove>();
		cam.pivot = pivot;
		cam.compass = compass;
		cam.menu = menu;
		go.SetActive(true);
	}

	/// <summary>
	/// Moves the mouse by (-d, -2d) while button 0 is held for one frame. The default 1e5 far
	/// exceeds the map, so the pivot is expected to stop at a bound rather than follow the drag.
	/// </summary>
	static void Drag(float d = 1e5f)
	{
		Input.SetMouseButton(0, true);
		Input.mousePosition -= new Vector3(d, d * 2, 0);
		Frames(1);
		Input.SetMouseButton(0, false);
	}

	static void Wheel(float v)
	{
		Input.SetAxis("Mouse ScrollWheel", v);
		Frames(1);
		Input.SetAxis("Mouse ScrollWheel", 0);
	}

	static void Near(float x, float z, Vector3 p)
	{
		Assert.Equal(x, p.x, 0.2);
		Assert.Equal(z, p.z, 0.2);
	}

	float Pitch => cam.transform.localEulerAngles.x;

	[Fact]
	public void StartZoomThenDragHeightWheelRotateLookAt()
	{
		Start();
		Assert.Equal(51, Pitch, 0.01);
		Assert.Equal(15.4, Vector3.Distance(cam.transform.position, pivot.position), 0.01);
		Assert.True(MUI_data.Get((eCheck)3) && MUI_data.Get((eCheck)4));
		Frames(9);
		Drag(100);
		Frames(20);
		Near(2.29f, 4.58f, pivot.position);
		Drag();
		Frames(20);
		// After the oversized drag the pivot settles at about (40, 70) and keeps a height between
		// 8 and 10.
		Near(40, 70, pivot.position);
		Assert.InRange(pivot.position.y, 8, 10);
		Wheel(1);
		Assert.Equal(47, Pitch, 0.01);
		cam.RotateCamera();
		Assert.Equal(45, pivot.eulerAngles.y, 0.01);
		cam.RotateCameraL();
		cam.RotateCameraL();
		Assert.Equal(315, compass.eulerAngles.z, 0.01);
		CameraMove.SavePos();
		CameraMove.LookAt(new Vector3(5, 3, 5));
		Frames(30);
		Near(5, 5, pivot.position);
		CameraMove.RestorePos();
		Frames(30);
		Near(40, 70, pivot.position);
		Assert.Equal(0, Debug.errorCount);
	}

	[Theory]
	[InlineData(false, false, 50, 50)]
	[InlineData(true, true, 170, 120)]
	public void BoundsWithoutPlayersOrInMenu(bool players, bool menu, float x, float z)
	{
		Start(players, menu);
		Frames(9);
		Drag();
		Frames(20);
		Near(x, z, pivot.position);
	}

	[Theory]
	[InlineData(false, 10, 1, 45, 7, true, true)]
	[InlineData(false, -10, 2, 65, 17.5, false, false)]
	[InlineData(true, 10, 1, 45, 7, true, false)]
	[InlineData(true, -1, 1, 55, 21, false, false)]
	public void ZoomClampedWithFlags(bool tiny, float wheel, float scale, float pitch, float dist, bool f3, bool f4)
	{
		PlayerPrefs.SetInt("MUI_check_2", tiny ? 1 : 0);
		MUI_data.scale = scale;
		Start();
		Wheel(wheel);
		Assert.Equal(pitch, Pitch, 0.01);
		Assert.Equal(dist, Vector3.Distance(cam.transform.position, pivot.position), 0.01);
		Assert.Equal(f3, MUI_data.Get((eCheck)3));
		Assert.Equal(f4, MUI_data.Get((eCheck)4));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void NothingMovesWhileDialogueOrLock(bool dialog)
	{
		// An active Dialogue or LockCameraMove.activated is expected to block both drag and wheel,
		// so the pivot stays at the origin and the pitch stays at its starting 51.
		Start();
		Frames(9);
		if (dialog) Add<Dialogue>("d").gameObject.SetActive(true);
		else LockCameraMove.activated = true;
		Drag();
		Wheel(1);
		Frames(10);
		Near(0, 0, pivot.position);
		Assert.Equal(51, Pitch, 0.01);
	}
}
