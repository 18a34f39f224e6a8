/*
 * Store button that closes the store dialog, if one is assigned, then adds one powerup bomb.
 */
using UnityEngine;

public class BuyBomb : PushButton {

	public DialogController closeStore = null;
	
	public override void DoButtonAction()
	{
		if (closeStore)
			closeStore.CloseDialog();
		
		GameState.PowerupBombs += 1;
		
		base.DoButtonAction ();
	}
}
