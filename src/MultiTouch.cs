/*
 * A component whose Start only tests for the Windows player platform.
 */
using UnityEngine;

public class MultiTouch : MonoBehaviour 
{
	void 				Start()
	{
		if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
		}
	}
}
