/*
 * Wipes the game database, loads the main menu, then runs the base button action.
 */
using UnityEngine;

public class ButtonResetGame : PushButton {
	
	public DialogController controller;
	
	public override void DoButtonAction () {
		GameDB.Instance.ResetGameDatabase ();
		LevelLoader.LoadMainMenu ();
		
		base.DoButtonAction ();
	}
}
