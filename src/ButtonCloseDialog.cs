/*
 * Closes its dialog, unpauses the game and plays the press sound.
 */
using UnityEngine;
public class ButtonCloseDialog : PushButton
{
	public DialogController controller;
	
	public override void DoButtonAction ()
	{
		controller.CloseDialog();
		GameState.IsGamePaused = false;
		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ButtonPress, 1.0f, AudioManager.AudioPriority.Normal);
		base.DoButtonAction ();
	}
	
	public override void DoUpdateButtonState ()
	{
		// Releasing Escape or the Menu key runs the same close action on any state update.
		if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp (KeyCode.Menu)) {
			DoButtonAction();
		}
		
		base.DoUpdateButtonState ();
	}
}
