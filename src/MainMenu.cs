using UnityEngine;

public class MainMenu : MonoBehaviour 
{
	void Start () 
	{
		Store.Instance.ValidateStore();
	}
	
	void Update()
	{
		// Escape quits the application from the main menu.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
	    	Application.Quit();
		}
	}
}
