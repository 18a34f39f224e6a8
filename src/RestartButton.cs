/*
 * A button that ends the running LevelState game with false, plays the press sound and reloads the
 * scene that is currently loaded.
 */
using UnityEngine;

public class RestartButton : PushButton 
{
	override public void		DoButtonAction()
	{
		if(LevelState.Instance)
		{
			LevelState.Instance.EndTheGame(false);
		}
		
		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ButtonPress);
		Application.LoadLevel(Application.loadedLevel);
		base.DoButtonAction();
	}
}
