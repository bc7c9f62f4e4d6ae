using UnityEngine;
using System;

/// <summary>
/// A logic node on a child of Mission. It fires once, when all its conditions hold: it goes
/// inactive and moves Mission.step on by one, so later siblings waiting on stepEqual see the new
/// step in the same pass.
/// </summary>
[Serializable]
public class MissionLogic : MonoBehaviour {
	
	public bool isActive = true;
	// Empty, as the engine's serializer leaves an unset array; a node with no conditions fires at once.
	public Condition[] conditions = new Condition[0];
	
	public virtual void TestLogic(){
		foreach(Condition c in conditions)
			c.CheckData();
	}
	
	public virtual void StepLogic(){
		if(!isActive)
			return;
		foreach(Condition c in conditions){
			if(!c.Check())
				return;
		}
		isActive = false;
		Mission.step++;
	}
	
	public virtual void DeactiveNode(){
		isActive = false;
	}
	
}
