using UnityEngine;
using System;

[Serializable]
public enum eSoundMUI {
	OpenMsg = 0, Click, CloseMsg
}

[Serializable]
public class MUI_Sound : MonoBehaviour {
	
	// Indexed by eSoundMUI.
	public AudioClip[] clips;
	
	[NonSerialized] private static MUI_Sound instance;
	
	public virtual void Awake(){
		instance = this;
	}
	
	/// <summary>
	/// Plays a UI sound on this object's AudioSource (added when missing) at the sound slider
	/// volume. Silent without a MUI_Sound or when the slider is at or below 0.1.
	/// </summary>
	public static void Play(eSoundMUI s){
		if(!instance)
			return;
		float volume = MUI_data.GetFloat(eSlider.eSound);
		if(volume <= 0.1f)
			return;
		AudioSource a = instance.GetComponent(typeof(AudioSource)) as AudioSource;
		if(!a)
			a = instance.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		a.clip = instance.clips[(int)s];
		a.volume = volume;
		a.Play();
	}
	
}
