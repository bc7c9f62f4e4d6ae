using UnityEngine;
using System;

[Serializable]
public class UI_Chest : MonoBehaviour {
	
	public TextMesh text;
	
	[NonSerialized] private static UI_Chest instance;
	
	public virtual void Awake(){
		instance = this;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Shows the gold found in the chest. The chest removes itself once the window is closed.
	/// </summary>
	public static void Open(Chest chest, int gold){
		instance.gameObject.SetActive(true);
		instance.text.text = string.Empty + gold;
	}
	
	public static bool IsVisible(){
		return instance.gameObject.activeSelf;
	}
	
	// --- buttons ---
	
	public virtual void OnClickClose(){
		gameObject.SetActive(false);
	}
	
}
