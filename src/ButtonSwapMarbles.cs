/*
 * Asks the drop controller to swap marbles, then runs the base button action.
 */
using UnityEngine;

public class ButtonSwapMarbles : PushButton {
	
	public override void DoButtonAction () {

		DropController.Instance.SwapMarbles();

		base.DoButtonAction ();
	}
}
