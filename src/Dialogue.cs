using UnityEngine;
using System;

[Serializable]
public class Dialogue : MonoBehaviour {
	
	public TextMesh text;
	
	[NonSerialized] private static Dialogue instance;
	
	public virtual void Awake(){
		instance = this;
		gameObject.SetActive(false);
	}
	
	public static void Show(string id){
		instance.gameObject.SetActive(true);
		instance.text.text = Trl.Get(id);
	}
	
	/// <summary>
	/// False when the scene has no dialog window (the menu map camera asks too).
	/// </summary>
	public static bool IsOpen(){
		return instance && instance.gameObject.activeSelf;
	}
	
	// --- buttons ---
	
	public virtual void OnClickClose(){
		gameObject.SetActive(false);
	}
	
}
