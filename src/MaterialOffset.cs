/*
 * Selects one cell of a texture atlas for _MainTex and _AlphaTex. x and y give columns and rows,
 * and z gives the cell index. Because sharedMaterial is changed, every renderer using that
 * material is affected.
 */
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
		
		int		index = (int)tile.z;
		float	x = 1.0f / tile.x;
		float	y = 1.0f / tile.y;
		// Cells are counted left to right, top to bottom. With 2×2 and index 3, the offset is
		// (0.5·1, 1−0.5·2) = (0.5, 0), the bottom-right cell.
		Vector2	offset = new Vector2(x * (index % tile.x), 1.0f - y * (1 + Mathf.Floor(index/tile.x)));
		renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
		renderer.sharedMaterial.SetTextureScale("_MainTex", new Vector2(x, y));
		
		index = (int)aTile.z;
		x = 1.0f / aTile.x;
		y = 1.0f / aTile.y;
		offset = new Vector2(x * (index % aTile.x), 1.0f - y * (1 + Mathf.Floor(index/aTile.x)));
		renderer.sharedMaterial.SetTextureOffset("_AlphaTex", offset);
		renderer.sharedMaterial.SetTextureScale("_AlphaTex", new Vector2(x, y));
	}
	
	
	
}
