using UnityEngine;
using System;

/// <summary>
/// On the map object; its children are the hex tiles. Cells are pointy-top hexes on x/z with
/// neighbouring cells 5 world units apart, given in cube coordinates (x+y+z=0).
/// </summary>
[Serializable]
public class Map : MonoBehaviour {
	
	[NonSerialized] public static Map instance;
	
	const float cellSize = 5f;
	
	public virtual void Awake(){
		instance = this;
	}
	
	/// <summary>
	/// The cube cell holding a world position: axial (q, r) with x = 5*(q + r/2) and
	/// z = 5*sqrt(3)/2*r, rounded to the nearest cell.
	/// </summary>
	public static Vector3 World2Cube(Vector3 pos){
		float r = pos.z / (cellSize * Mathf.Sqrt(3) / 2);
		float q = pos.x / cellSize - r / 2;
		float x = q;
		float z = r;
		float y = -x - z;
		
		float rx = Mathf.Round(x);
		float ry = Mathf.Round(y);
		float rz = Mathf.Round(z);
		float dx = Mathf.Abs(rx - x);
		float dy = Mathf.Abs(ry - y);
		float dz = Mathf.Abs(rz - z);
		// The component that was rounded the most is rebuilt from the other two.
		if(dx > dy && dx > dz)
			rx = -ry - rz;
		else if(dy > dz)
			ry = -rx - rz;
		else
			rz = -rx - ry;
		// Adding 0 turns -0 into 0.
		return new Vector3(rx + 0f, ry + 0f, rz + 0f);
	}
	
	/// <summary>
	/// Height of the highest tile within radius of pos on x/z; 0 when there is none or no map.
	/// </summary>
	public static float GetHMax(Vector3 pos, float radius){
		if(!instance)
			return 0;
		bool found = false;
		float h = 0;
		foreach(Transform tile in instance.transform){
			Vector3 p = tile.position;
			float dx = p.x - pos.x;
			float dz = p.z - pos.z;
			if(dx * dx + dz * dz > radius * radius)
				continue;
			if(!found || p.y > h)
				h = p.y;
			found = true;
		}
		return h;
	}
	
}
