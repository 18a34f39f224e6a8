/*
 * Store button that closes the store dialog, if one is assigned, then adds one lightning powerup.
 */
using UnityEngine;

public class BuyLightning : PushButton {

	public DialogController closeStore = null;
	
	public override void DoButtonAction()
	{
		
		if (closeStore)
			closeStore.CloseDialog();
		
		GameState.PowerupLightning += 1;
		
		base.DoButtonAction ();
	}
}
