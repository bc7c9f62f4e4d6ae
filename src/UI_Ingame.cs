using UnityEngine;
using System;

/// <summary>
/// The in-game UI window; visible while its object is active.
/// </summary>
[Serializable]
public class UI_Ingame : MonoBehaviour {
	
	[NonSerialized] private static UI_Ingame instance;
	
	public virtual void Awake() {
		instance = this;
	}
	
	public static void Hide() {
		instance.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// False while there is no in-game UI in the scene.
	/// </summary>
	public static bool IsVisible() {
		return instance ? instance.gameObject.activeSelf : false;
	}
}
