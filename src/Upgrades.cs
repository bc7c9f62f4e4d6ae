using UnityEngine;

[System.Serializable]
public class Upgrades {
	
	/// <summary>
	/// The UParam with that id in the scene, or null.
	/// </summary>
	public static UParam GetParam(int id) {
		UParam[] all = Object.FindObjectsOfType(typeof(UParam)) as UParam[];
		for(int i = 0; i<all.Length; i++)
			if((int)all[i].id == id) return all[i];
		return null;
	}
}
