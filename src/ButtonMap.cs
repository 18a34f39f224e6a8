/*
 * Loads the scene named "map 1", plays the press sound, then runs the base action.
 */
using UnityEngine;

public class ButtonMap : PushButton {
	
	public override void DoButtonAction ()
	{
		Application.LoadLevel("map 1");
		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ButtonPress, 1f, AudioManager.AudioPriority.Normal);
        base.DoButtonAction();
	}

}
