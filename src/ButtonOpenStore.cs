/*
 * Spawns the store prefab, under parent when one is set, and plays the slide sound; the button
 * destroys its own game object when the store lacks in-app purchase.
 */
using UnityEngine;

public class ButtonOpenStore : PushButton
{
	public GameObject store;
	
	public GameObject parent;
	
	public override void DoButtonAction ()
	{
		if (parent) {
			Utils.InstantiateAsChild(store, Vector3.zero, parent);
		} else {
			Instantiate(store);
		}
		
		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.SlideStoreDown, 1f, AudioManager.AudioPriority.High);
        base.DoButtonAction();
	}
	
	public override void InitializeButtonState ()
	{
		if (!Store.Instance.CanSupportFeature(Store.StoreCapabilities.IAP)) {
			DestroyObject(gameObject);
		}
		
		base.InitializeButtonState ();
	}
}
