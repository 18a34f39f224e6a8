/*
 * Removes its own object at start unless the game data says there is snow.
 */
using UnityEngine;

public class Snow : MonoBehaviour 
{
	private void 		Start()
	{
		if(!GameDB.Instance.HasSnow)
		{
			GameObject.DestroyObject(gameObject);
		}			
	}
}
