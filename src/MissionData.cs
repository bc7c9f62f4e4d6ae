/*
 * A per-mission record of scene name, save slot id, previous scene and stars earned. Star changes
 * that do not come from a save call Player.RaiseChangesCounter. AddStar stops at 3, while SetStars
 * accepts any value.
 */
using UnityEngine;
using System;

[Serializable]
public class MissionData : MonoBehaviour {
	
	public string scene_name = "mission_1";
	public int saveID;
	
	int stars;
	string prev_scene_name = string.Empty;

	public virtual string Previous(){
		return prev_scene_name;
	}
	
	public virtual void SetPrevious(string a){
		prev_scene_name = a;
	}
	
	public virtual int GetStars(){
		return stars;
	}
	
	public virtual void SetStars(int s){
		SetStars(s, false);
	}
	
	public virtual void SetStars(int s, bool fromSave){
		stars = s;
		if(!fromSave) Player.RaiseChangesCounter();
	}
	
	public virtual void AddStar(){
		if(stars<3){
			stars ++;
			Player.RaiseChangesCounter();
		}
	}

	public virtual int GetSaveID(){
		return saveID;
	}
	
	public virtual void UpdateName(){
		gameObject.name = scene_name;
	}
	
	
}
