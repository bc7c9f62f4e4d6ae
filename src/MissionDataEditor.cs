/*
 * An empty component with only a public constructor, and no fields or behaviour.
 */
using UnityEngine;
using System;

[Serializable]
public class MissionDataEditor : MonoBehaviour {
	
	public MissionDataEditor(){
		
	}
	
	
	
}
