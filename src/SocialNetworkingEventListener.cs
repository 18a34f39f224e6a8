/*
 * Holds only a static user name field, shared by every instance and readable without one.
 */
using UnityEngine;

public class SocialNetworkingEventListener : MonoBehaviour
{
	/****************************************************************/
	/* Variables                                                    */
	/****************************************************************/
	public static string userName;
}
