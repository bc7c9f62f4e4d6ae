using UnityEngine;
using System;

[Serializable]
public enum eSoundFX {
	none = 0, hit, explosion, arrow
}

[Serializable]
public class SoundManager : MonoBehaviour {
	
	// Indexed by eSoundFX.
	public AudioClip[] clips;
	
	[NonSerialized] private static SoundManager instance;
	
	public virtual void Awake(){
		instance = this;
	}
	
	/// <summary>
	/// Plays the sound on the object's AudioSource (added when missing) at the sound slider volume.
	/// Silent for none, without a SoundManager, or when the slider is at or below 0.1.
	/// </summary>
	public static void Play(eSoundFX s, GameObject go){
		if(s == eSoundFX.none || !instance)
			return;
		float volume = MUI_data.GetFloat(eSlider.eSound);
		if(volume <= 0.1f)
			return;
		AudioSource a = go.GetComponent(typeof(AudioSource)) as AudioSource;
		if(!a)
			a = go.AddComponent(typeof(AudioSource)) as AudioSource;
		a.clip = instance.clips[(int)s];
		a.volume = volume;
		a.Play();
	}
	
}
