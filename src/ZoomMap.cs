using UnityEngine;
using System;

/// <summary>
/// The mission map view; LookAt glides it so a point of it comes to the centre.
/// </summary>
[Serializable]
public class ZoomMap : MonoBehaviour {
	
	[NonSerialized] private static ZoomMap instance;
	
	const float speed = 5f;
	private Vector3 target;
	
	public virtual void Awake(){
		instance = this;
		target = transform.localPosition;
	}
	
	public static void LookAt(Vector3 localPos){
		instance.target.x = -localPos.x;
		instance.target.y = -localPos.y;
	}
	
	public virtual void Update(){
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, Time.deltaTime * speed);
	}
	
}
