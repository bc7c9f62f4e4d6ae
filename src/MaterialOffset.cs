using UnityEngine;

[System.Serializable]
public class MaterialOffset : MonoBehaviour
{
	public Vector3	tile = new Vector3(2,2,0);
	public Vector3	aTile = new Vector3(2,2,0);
	// Use this for initialization
	public virtual void Start ()
	{
		Calculate();
	}
	
	public virtual void Calculate()
	{
		
		// tile.x and tile.y are the grid columns and rows; tile.z is the cell index, counted row
		// by row from the top left.
		int		b = (int)tile.z;
		float	x = 1.0f / tile.x;
		float	y = 1.0f / tile.y;
		// For a 2x2 grid and index 3: column 1, row 1, so offset (0.5, 0.0) and scale (0.5, 0.5).
		// Changes the shared material, so every renderer using it moves too.
		Vector2	c = new Vector2(x * (b % tile.x), 1.0f - y * (1 + Mathf.Floor(b/tile.x)));
		renderer.sharedMaterial.SetTextureOffset("_MainTex", c);
		renderer.sharedMaterial.SetTextureScale("_MainTex", new Vector2(x, y));
		
		b = (int)aTile.z;
		x = 1.0f / aTile.x;
		y = 1.0f / aTile.y;
		c = new Vector2(x * (b % aTile.x), 1.0f - y * (1 + Mathf.Floor(b/aTile.x)));
		renderer.sharedMaterial.SetTextureOffset("_AlphaTex", c);
		renderer.sharedMaterial.SetTextureScale("_AlphaTex", new Vector2(x, y));
	}
	
	
	
}
