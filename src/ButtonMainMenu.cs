/*
 * Loads the main menu through LevelLoader, plays the press sound, then runs the base action.
 */
using UnityEngine;

public class ButtonMainMenu : PushButton {
	
	public override void DoButtonAction ()
	{
		LevelLoader.LoadMainMenu();
		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ButtonPress, 1f, AudioManager.AudioPriority.Normal);
        base.DoButtonAction();
	}
}
