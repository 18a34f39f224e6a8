using UnityEngine;

public class PlatformSpecificItem : MonoBehaviour 
{
	// The object is removed from the layout unless running on one of these platforms.
	public RuntimePlatform[]			supported;
	
	void Awake ()
	{
		// Cache the value for fast lookup.
		int count = supported.Length;

	
		for(int i = 0; i < count; i++)
		{			
			// Simulated iOS counts as iPhone support.
			if(supported[i] == RuntimePlatform.IPhonePlayer && GameState.Instance.IsSimulateiOS())
				return;
			
			if(Application.platform == supported[i])
				return;
		}
		
		GameObject.DestroyObject(transform.gameObject);
	}
}
