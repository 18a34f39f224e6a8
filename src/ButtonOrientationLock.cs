/*
 * Toggle button for the game state's orientation lock flag: a click flips the flag, and
 * initialization mirrors its current value.
 */
using UnityEngine;

public class ButtonOrientationLock : StateButton {
	
	public override void DoButtonAction()
	{
		GameState.Instance.LockOrientation = !GameState.Instance.LockOrientation;
		
		base.DoButtonAction ();
	}
	
	public override void InitializeButtonState()
	{
		ClickState = GameState.Instance.LockOrientation;
		
		base.InitializeButtonState ();
	}
}
