/*
 * A straight-flying projectile aimed at a world position instead of a unit. SetData works out the
 * flight time from distance and speed and points the velocity at the target. Update moves the
 * projectile until that time has passed. Bum then damages whichever unit stands in the map cell
 * beneath it, with no attacker credited.
 */
using UnityEngine;
using System;

[Serializable]
public class MissileVertical : MonoBehaviour {
	
	public float speed = 100;
	public GameObject explPrefab;
	public eSoundFX hitSound = eSoundFX.none;
	
	private Vector3 vspeed;
	private float time;
	private float flyTime;
	private float damage;
	
	public virtual void Update(){
		transform.position = transform.position + vspeed*Time.deltaTime;
		time += Time.deltaTime;
		
		if(time >=flyTime)
			Bum();
	}
	
	public virtual void SetData(Vector3 tPos, float d){
		damage = d;
		
		float dist = Vector3.Magnitude(transform.position - tPos);
		flyTime = dist/speed;
		
		time = 0;
		
		transform.LookAt(tPos);
		vspeed = transform.forward*speed;
	}
	
	public virtual void Bum(){
		SoundManager.Play(hitSound, gameObject);
		
		// The target is looked up at impact, so a unit that moved away is missed and a unit that
		// moved in is hit.
		Unit target = UnitManager.GetUnitAt(Map.World2Cube(transform.position));
		if(target) target.Hit(damage, null);
		
		if(explPrefab) Destroy(Instantiate(explPrefab, transform.position, Quaternion.identity) as GameObject, 5);
		Destroy(gameObject);
	}
	
}
