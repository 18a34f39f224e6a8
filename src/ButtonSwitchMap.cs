/*
 * Shows one map by moving it to the local origin and hides the other by shifting it 100 units
 * right, then snaps avatars and plays a click.
 */
using UnityEngine;
 
public class ButtonSwitchMap : PushButton {
	
	public GameObject activateMap;
	public GameObject deactivateMap;
	
	public override void DoButtonAction () {
		deactivateMap.transform.localPosition = Vector3.right * 100f;
		activateMap.transform.localPosition = Vector3.zero;

		MapSelector.Instance.SnapAvatars();
		
		GameAudio.PlaySoundEffect (GameAudio.SoundEffect.ButtonPress, 1.0f, AudioManager.AudioPriority.Normal);
		
		base.DoButtonAction ();
	}
}
