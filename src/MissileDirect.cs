/*
 * An instant impact effect. On its first Update it damages whatever unit occupies the map cell
 * beneath it, with no attacker credited. It spawns explosion and sound prefabs that destroy
 * themselves after 5 and 4 seconds, then removes itself. SetData only stores the damage, so it
 * must be called before the first frame.
 */
using UnityEngine;
using System;

[Serializable]
public class MissileDirect : MonoBehaviour {
	
	public GameObject explPrefab;
	public GameObject sfxPrefab;
	
	public float damage;
	
	public virtual void Update(){
		Bum();
	}
	
	public virtual void SetData(float d){
		damage = d;
	}
	
	public virtual void Bum(){
		Unit target = UnitManager.GetUnitAt(Map.World2Cube(transform.position));
		if(target) target.Hit(damage, null);
		
		if(explPrefab) Destroy(Instantiate(explPrefab, transform.position, Quaternion.identity) as GameObject, 5);
		if(sfxPrefab) Destroy(Instantiate(sfxPrefab, transform.position, Quaternion.identity) as GameObject, 4);
		Destroy(gameObject);
	}
	
}
