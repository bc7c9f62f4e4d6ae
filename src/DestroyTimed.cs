/*
 * Schedules its object's destruction after time seconds and optionally unparents it. When the
 * sound slider exceeds 0.1, it plays a random clip at that volume.
 */
using UnityEngine;

[System.Serializable]
public class DestroyTimed : MonoBehaviour {

	public float time = 2f;
	public bool  detach = false;
	public AudioClip[] clip;

	public virtual void Start()
	{
		Destroy(this.gameObject, time);
		if (detach)
		{
			this.transform.parent = null;
		}
		
		if (MUI_data.GetFloat(eSlider.eSound) > 0.1f)
		{
			AudioSource source = GetComponent<AudioSource>();
			if (source)
			{
				// Without clips the AudioSource keeps its assigned clip.
				if (clip != null && clip.Length > 0) source.clip = clip[Random.Range(0, clip.Length)];
				source.volume = MUI_data.GetFloat(eSlider.eSound);
				source.Play();
			}
		}
	}
}
