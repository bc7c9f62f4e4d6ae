using UnityEngine;
using System;

[Serializable]
public enum eParty {
	player, friend, enemy
}

[Serializable]
public class Unit : MonoBehaviour {
	
	public int id;
	public eParty party;
	public float hp = 10;
	
	/// <summary>
	/// The hex cell (cube coordinates) the unit stands on.
	/// </summary>
	public Vector3 pos { get { return Map.World2Cube(transform.position); } }
	
	public virtual float GetHP(){
		return hp;
	}
	
	public virtual eParty GetParty(){
		return party;
	}
	
	/// <summary>
	/// The attacker is not used here; at 0 hp or below the unit's object is destroyed.
	/// </summary>
	public virtual void Hit(float damage, Unit attacker){
		hp -= damage;
		if(hp <= 0)
			Destroy(gameObject);
	}
	
}
