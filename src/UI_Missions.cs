using UnityEngine;
using System;

[Serializable]
public class UI_Missions : MonoBehaviour {
	
	public GameObject description;
	public TextMesh descriptionText;
	// The mission whose description is open.
	[NonSerialized] public string missionId = string.Empty;
	
	public virtual void OpenDescripion(string id){
		missionId = id;
		descriptionText.text = Trl.Get("t" + id);
		description.SetActive(true);
	}
	
}
