/*
 * Awake destroys its object unconditionally; neither flag is checked here.
 */
using UnityEngine;

[System.Serializable]
public class DevelopmentOnly : MonoBehaviour {

	public bool editor = true;
	public bool test_build = true;

	public virtual void Awake()
	{
		Destroy(this.gameObject);
	}
}
