/*
 * Seeds a state button's clicked state from whether the screen is currently fullscreen.
 */
using UnityEngine;

public class ButtonFullscreen : StateButton {
	
	
	public override void InitializeButtonState()
	{
		ClickState = Screen.fullScreen;
		
		base.InitializeButtonState ();
	}
}
