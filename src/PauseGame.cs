using UnityEngine;

public class PauseGame : MonoBehaviour 
{

	/// <summary>
	/// Pause the game while this object is enabled.
	/// </summary>
	void 		OnEnable () 
	{
		// A second PauseGame being disabled unpauses the game even if another one is still
		// enabled.
		GameState.IsGamePaused = true;
	}
	
	void 		OnDisable()
	{
		GameState.IsGamePaused = false;
	}
}
