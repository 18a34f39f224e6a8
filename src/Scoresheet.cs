/*
 * Fades the score sheet in from transparent over half a second. On a win sheet, it shows the final
 * button at a milestone and the map button otherwise.
 */
using UnityEngine;

public class Scoresheet : MonoBehaviour 
{
	public GameObject					finalButton;
	public GameObject					mapButton;
	
	public bool 						winScore = true;
	private float						alpha = 0.0f;
	
	void 				Start()
	{
		if(winScore)
		{
			bool bMilestoneBonus = GameDB.Instance.IsMilestone;
			
			finalButton.active = bMilestoneBonus;
			mapButton.active = !bMilestoneBonus;	
		}
		
		Utils.SetAlphaColor(gameObject, alpha, true);
	}
	
	
	void 				Update()
	{
		// The rate of 2 per second reaches full alpha after 0.5 s, and the clamp holds it at 1.
		alpha = Mathf.Clamp01(alpha + (Time.deltaTime * 2.0f));
		Utils.SetAlphaColor(gameObject, alpha, true);
	}
}
