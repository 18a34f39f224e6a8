/*
 * Destroys the given dialog, spawns the finish-puzzle prefab under the game center object 55 units
 * along −z, and plays the colored-puzzle sound.
 */
using UnityEngine;


public class ButtonFinishPuzzle : PushButton
{
	
	public GameObject finishPuzzlePrefab;
	public GameObject destroyDialog;
	
	public override void DoButtonAction ()
	{
		Utils.DestroyObject(ref destroyDialog);
		Utils.InstantiateAsChild(finishPuzzlePrefab, Vector3.back * 55, DropController.Instance.gameCenterObject);
		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ShowColoredPuzzle, 1f, AudioManager.AudioPriority.High);
		
		base.DoButtonAction ();
	}
}
