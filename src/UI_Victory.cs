using UnityEngine;
using System;

[Serializable]
public class UI_Victory : MonoBehaviour {
	
	[NonSerialized] private static UI_Victory instance;
	
	public virtual void Awake(){
		instance = this;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Shows the victory window and plays the mission's victory dialog when it has one.
	/// </summary>
	public static void Victory(){
		instance.gameObject.SetActive(true);
		if(Mission.instance && Mission.instance.victoryDialog != string.Empty)
			Dialogue.Show(Mission.instance.victoryDialog);
	}
	
	// --- buttons ---
	
	public virtual void OnClickClose(){
		gameObject.SetActive(false);
	}
	
}
