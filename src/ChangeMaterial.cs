/*
 * Maps a material to its green or red counterpart by its index in the base array, through the
 * static instance set in Awake; any material not found in base is returned unchanged.
 */
using UnityEngine;
[System.Serializable]
public class ChangeMaterial : MonoBehaviour
{
	public Material[] @base;
	public Material[] green;
	public Material[] red;
	[System.NonSerialized]
	public static ChangeMaterial instance;
	public virtual void Awake()
	{
		instance = this;
	}
	
	public static Material GetGreen(Material m)
	{
		return instance.Get(m, instance.green);
	}
	
	public static Material GetRed(Material m)
	{
		return instance.Get(m, instance.red);
	}
	
	public virtual Material Get(Material m, Material[] arr)
	{
		for (int i = 0; i < @base.Length; i++)
		{
			if (@base[i] == m)
			{
				return arr[i];
			}
		}
		return m;
	}
}
