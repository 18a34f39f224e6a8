/*
 * Removes its own object at start unless the game data says there is rain.
 */
using UnityEngine;

public class Rain : MonoBehaviour 
{
	private void 		Start()
	{
		if(!GameDB.Instance.HasRain)
		{
			GameObject.DestroyObject(gameObject);
		}			
	}
}
