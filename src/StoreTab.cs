/*
 * Tab button that logs the chosen tab, asks its store manager to lay out that tab, and plays the
 * button sound.
 */
using UnityEngine;

public class StoreTab : PushButton {
	
	public int tab = 0;
	
	public StoreManager manager = null;
	
	public override void DoButtonAction()
	{
		Debug.Log("Set the new store tab to: " + tab);
		
		manager.SetTab(tab);
		
		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ButtonPress, 1.0f, AudioManager.AudioPriority.Normal);
		
		base.DoButtonAction ();
	}
}
