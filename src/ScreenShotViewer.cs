/*
 * Swaps this renderer's material each frame among four screenshots by the linked scroll bar's
 * value: below 0.25 the first, below 0.5 the second, below 0.75 the third, else the fourth.
 */
using UnityEngine;

public class ScreenShotViewer : MonoBehaviour {
	
	public Material Screen1 = null;
	public Material Screen2 = null;
	public Material Screen3 = null;
	public Material Screen4 = null;
	
	public GameObject scrollBar = null;
	
	// Update is called once per frame
	void Update () {
	
		if (!scrollBar)
			return;
		
		ScrollBar sb = scrollBar.GetComponent(typeof(ScrollBar)) as ScrollBar;
		
		float t = sb.GetScrollValue();
		
		if (t < 0.25f)
		{
			renderer.material = Screen1;
		}
		else if (t < 0.5f)
		{
			renderer.material = Screen2;
		}
		else if (t < 0.75f)
		{
			renderer.material = Screen3;
		}
		else
		{
			renderer.material = Screen4;
		}
	}
}
