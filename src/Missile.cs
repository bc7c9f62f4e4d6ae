/*
 * A projectile that flies in a straight line to where its target stood at launch and does not
 * follow the target afterwards. Longer shots get a sine-shaped vertical arc. SetData must run
 * right after spawning to set the flight time and velocity. Update moves the missile each frame,
 * and once flyTime has passed, Bum plays the hit sound, damages the stored target, spawns the
 * explosion and destroys the missile.
 */
using UnityEngine;
using System;

[Serializable]
public class Missile : MonoBehaviour {
	
	public float speed = 100;
	public GameObject explPrefab;
	public float H = 1;
	public eSoundFX hitSound = eSoundFX.none;
	
	private Vector3 vspeed;
	private float time;
	private Vector3 pos;
	private float h;
	private float hMul;
	private float flyTime;
	private Unit attacker;
	private Unit target;
	private float damage;
	
	public virtual void Update(){
		Vector3 pos = transform.position;
		transform.position = transform.position + vspeed*Time.deltaTime;
		time += Time.deltaTime;
		
		// The arc is only applied for shots more than about 5.3 units long (hMul = (dist-5)*0.3
		// must exceed 0.1); shorter ones fly straight.
		if(hMul>0.1f){
			Vector3 p = transform.position;
			// The previous frame's height offset is removed first so that h never adds up. The arc
			// peaks at mid-flight: with flyTime 0.4 the peak comes at 0.2.
			p.y = p.y - h;
			transform.position = p;
			h = Mathf.Sin(Mathf.PI*time/flyTime) * hMul * H;
			p = transform.position;
			p.y = p.y + h;
			transform.position = p;
			// Faces along the movement since the last frame by looking at a point one more step
			// along that path.
			transform.LookAt(transform.position*2 - pos);
		}
		
		if(time >=flyTime)
			Bum();
	}
	
	public virtual void SetData(Unit a, Unit t, float d){
		target = t;
		damage = d;
		attacker = a;
		
		Vector3 tPos = t.transform.position;
		// Aims one unit above the target's pivot.
		tPos.y += 1;
		
		float dist = Vector3.Magnitude(transform.position - tPos);
		// For example, 20 units at speed 100 gives a flight of 0.2 seconds.
		flyTime = dist/speed;
		
		dist -= 5;
		if(dist>0)
			hMul = dist*0.3f;
		
		time = 0;
		h = 0;
		
		transform.LookAt(tPos);
		vspeed = transform.forward*speed;
	}
	
	public virtual void Bum(){
		SoundManager.Play(hitSound, gameObject);
		target.Hit(damage, attacker);
		
		if(explPrefab) Destroy(Instantiate(explPrefab, transform.position, Quaternion.identity) as GameObject, 5);
		Destroy(gameObject);
	}
	
}
