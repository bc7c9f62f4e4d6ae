/*
 * Fills the description text from Trl.Get with "t" plus the mission id, then shows the description
 * object.
 */
using UnityEngine;
using System;

[Serializable]
public class UI_Missions : MonoBehaviour {
	
	public GameObject description;
	public TextMesh descriptionText;
	
	public virtual void OpenDescripion(string id){
		descriptionText.text = Trl.Get("t" + id);
		description.SetActive(true);
	}
	
}
