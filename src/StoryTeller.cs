/*
 * Button that spawns a story prefab as a child of the map selector at the origin and plays the
 * button sound.
 */
using UnityEngine;

public class StoryTeller : PushButton {

	public GameObject storyPrefab = null;
	public GameObject sandyEarlyPrefab = null; // Early cutscene for Sandy!
	
	public override void DoButtonAction()
	{
		// The early prefab is used only when it is assigned and GameDB reports no companion 2.
		if(sandyEarlyPrefab != null && GameDB.Instance.HasCompanion( 2 ) == false) {
			Utils.InstantiateAsChild( sandyEarlyPrefab, Vector3.zero, MapSelector.Instance.gameObject );
		} else {
			Utils.InstantiateAsChild( storyPrefab, Vector3.zero, MapSelector.Instance.gameObject );
		}
		
		
		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ButtonPress, 
			1.0f, AudioManager.AudioPriority.Normal);
		
		base.DoButtonAction ();
	}
}
