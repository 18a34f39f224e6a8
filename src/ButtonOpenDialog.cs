/*
 * Opens a dialog from a prefab. If closeExisting is set, that dialog is closed first and the new
 * one is placed under its parent; otherwise the parent passed is null.
 */
using UnityEngine;
public class ButtonOpenDialog : PushButton
{
	public GameObject dialogPrefab;
	
	public DialogController closeExisting;
	
	public override void DoButtonAction ()
	{
		GameObject parentObj = null;
		if(closeExisting){
			if(closeExisting.transform.parent)
				parentObj = closeExisting.transform.parent.gameObject;
			
			closeExisting.CloseDialog();
		}
		
		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ButtonPress, 1f, AudioManager.AudioPriority.High);
		
		if(dialogPrefab)
			Utils.InstantiateAsChild(dialogPrefab, Vector3.zero, parentObj);
        base.DoButtonAction();
	}
	
	public override void InitializeButtonState ()
	{
		// Without a prefab, the button starts inactive.
		IsActive = dialogPrefab != null;
		base.InitializeButtonState ();
	}
}
