/*
 * Spawns the menu prefab at the origin under the game center object, plays the press sound, then
 * runs the base action.
 */
using UnityEngine;

using State = BallRenderer.BallState;

public class ButtonGameMenu : PushButton
{
	public GameObject Prefab;
	public override void DoButtonAction ()
	{
		Utils.InstantiateAsChild(Prefab, Vector3.zero, DropController.Instance.gameCenterObject);
		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ButtonPress, 1f, AudioManager.AudioPriority.High);
		base.DoButtonAction();
	}
}
