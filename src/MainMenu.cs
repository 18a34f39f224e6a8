using UnityEngine;

public class MainMenu : MonoBehaviour 
{
	void Start () 
	{
		Store.Instance.ValidateStore();
	}
	
	void Update()
	{
		// Escape quits the application from the main menu, unless it is closing a dialog.
		if (Input.GetKeyUp(KeyCode.Escape) && !DialogController.IsDialogOpen)
		{
	    	Application.Quit();
		}
	}
}
