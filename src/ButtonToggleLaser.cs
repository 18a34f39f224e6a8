/*
 * Toggle button for the game state's laser pointer flag: a click flips the flag, and
 * initialization mirrors its current value.
 */
using UnityEngine;

public class ButtonToggleLaser : StateButton {
	
	public override void DoButtonAction()
	{
		GameState.Instance.UseLaserPointer = !GameState.Instance.UseLaserPointer;
		
		base.DoButtonAction ();
	}
	
	public override void InitializeButtonState()
	{
		ClickState = GameState.Instance.UseLaserPointer;
		
		base.InitializeButtonState ();
	}
}
