/*
 * Removes its own game object as soon as it starts.
 */
using UnityEngine;

public class MacStore : MonoBehaviour 
{
	private void Start () 
	{
		GameObject.DestroyObject(gameObject);
	}
}
