using UnityEngine;
using System;

/// <summary>
/// Holds the MissionData children in play order; each mission's previous one is the child
/// before it. Missions are identified by their scene_name.
/// </summary>
[Serializable]
public class MissionManager : MonoBehaviour {
	
	[NonSerialized] public static MissionManager instance;
	
	public string tutorialMission;
	
	public virtual void Awake(){
		instance = this;
		string prev = string.Empty;
		foreach(Transform child in transform){
			MissionData md = child.GetComponent(typeof(MissionData)) as MissionData;
			if(!md)
				continue;
			md.SetPrevious(prev);
			prev = md.scene_name;
		}
	}
	
	static MissionData Find(string id){
		foreach(Transform child in instance.transform){
			MissionData md = child.GetComponent(typeof(MissionData)) as MissionData;
			if(md && md.scene_name == id)
				return md;
		}
		return null;
	}
	
	public static string GetPrevious(string id){
		MissionData md = Find(id);
		return md ? md.Previous() : string.Empty;
	}
	
	public static int GetStars(string id){
		MissionData md = Find(id);
		return md ? md.GetStars() : 0;
	}
	
}
