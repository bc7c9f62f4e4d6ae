/*
 * A map marker for one mission, set up each time it is enabled. It labels itself with the
 * translated title for its id. It removes itself when the player has neither this mission nor its
 * predecessor. For missions the player lacks, other than the tutorial, it pulses its scale and
 * scrolls the map to itself. Its material shows the stored star count, and the tutorial always
 * uses the three-star marker. A click asks the UI_Missions component two levels up to open the
 * description.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[Serializable]
public class MissionButton : MonoBehaviour {
	
	public string id;
	TextMesh title;
	BoxCollider box;
	Vector3 scale;
	bool pulsing;
	
	public virtual void Start(){
		// Captured once in Start; pulsing multiplies this base scale.
		scale = transform.localScale;
	}
	
	public virtual void OnEnable(){
		if(!box)
			box = GetComponent(typeof(BoxCollider)) as BoxCollider;
		title = transform.Find("Text").GetComponent(typeof(TextMesh)) as TextMesh;
		title.alignment = TextAlignment.Center;
		title.color = Color.black;
		title.text = string.Empty;
		renderer.enabled = true;
		if(box) box.enabled = true;
		
		title.alignment = TextAlignment.Center;
		title.text = Trl.Get("t"+id);
		
		string prev = MissionManager.GetPrevious(id);
		if(prev != string.Empty && !Player.HasMission(id) && !Player.HasMission(prev)){
			Destroy(gameObject);
			return;
		}
		
		if(id != MissionManager.instance.tutorialMission && !Player.HasMission(id)){
			pulsing = true;
			StartCoroutine(Scroll());
		}
		
		if(id == MissionManager.instance.tutorialMission)
			renderer.material = Resources.Load("UI_mission_marker_3") as Material;
		else renderer.material = Resources.Load("UI_mission_marker_"+MissionManager.GetStars(id)) as Material;
		
	}
	
	public virtual IEnumerator Scroll(){
		// Waits one frame before moving the map view.
		yield return null;
		ZoomMap.LookAt(transform.localPosition);
	}
	
	public virtual void Update(){
		if(pulsing)
			transform.localScale = scale*(0.9f + 0.1f*Mathf.Sin(Time.time*4));
		
		title.renderer.enabled = MUI_data.Get(eCheck.MissionTitles);
	}
	
	public virtual void Click () {
		UI_Missions m = transform.parent.parent.GetComponent(typeof(UI_Missions)) as UI_Missions;
		m.OpenDescripion(id);
	}
	
}
