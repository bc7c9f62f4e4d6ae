using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class UI_ScrollsWindow : MonoBehaviour {
	
	public TextMesh text;
	
	[NonSerialized] private static UI_ScrollsWindow instance;
	
	public virtual void Awake(){
		instance = this;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Writes the player's scrolls plus the running mission's takings, one "id: amount" line per
	/// scroll id in id order. Does nothing without the window.
	/// </summary>
	public static void UpdateButtons(){
		if(!instance)
			return;
		SortedDictionary<int, int> counts = new SortedDictionary<int, int>();
		Count(Player.GetScrolls(), counts);
		Count(Mission.GetScrolls(), counts);
		
		string s = string.Empty;
		foreach(KeyValuePair<int, int> c in counts)
			s = s + c.Key + ": " + c.Value + "\n";
		instance.text.text = s;
	}
	
	static void Count(Scrolls scrolls, SortedDictionary<int, int> counts){
		if(scrolls == null)
			return;
		foreach(ScrollData d in scrolls.GetScrollsArray()){
			int id = (int)d.id;
			int n;
			counts.TryGetValue(id, out n);
			counts[id] = n + d.amount;
		}
	}
	
	// --- buttons ---
	
	public virtual void OnClickClose(){
		gameObject.SetActive(false);
	}
	
}
