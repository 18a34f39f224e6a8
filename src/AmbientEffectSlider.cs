/*
 * Binds a slider to the audio manager's music volume, reading it on start and writing each change
 * back before the base slider handles it.
 */
using UnityEngine;

public class AmbientEffectSlider : SliderBar {
	
	// Use this for initialization
	void Start () {
	
		Percentage = AudioManager.Instance.MusicVolume;
	}
	
	public override void PercentUpdate (float update) {
		
		AudioManager.Instance.MusicVolume = update;
		
		base.PercentUpdate (update);
	}
}
