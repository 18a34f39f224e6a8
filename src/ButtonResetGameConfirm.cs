/*
 * Spawns the confirmation prefab at the origin under this button's parent, then runs the base
 * button action.
 */
using UnityEngine;
 
public class ButtonResetGameConfirm : PushButton {
	public GameObject confirmPrefab;
	
	public override void DoButtonAction () {
		
		Utils.InstantiateAsChild (confirmPrefab, Vector3.zero, gameObject.transform.parent.gameObject);
		
		base.DoButtonAction ();
	}
}
