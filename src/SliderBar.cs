/*
 * Sets a 0 to 1 percentage from where the pointer is pressed on the bar. This moves the slider
 * button between two local positions, updates an optional progress bar and calls PercentUpdate.
 * The bar holds GUI focus from press to release.
 */
using UnityEngine;

public class SliderBar : GuiObject
{
	public float percentage;
	public Vector3 buttonMinRange;
	public Vector3 buttonMaxRange;
	public GameObject sliderButton;
	public ProgressBarMesh progressBar;
	public bool horizontal = true; // If horizontal is false, then the slider is vertical
	public bool quiet = false;
	public bool IsQuietUpdate
	{
		get { return quiet; }
		set { quiet = value; }
	}

	public float Percentage
	{
		set 
		{ 
			// A texture coordinate of 1.2 clamps to 1, placing the button at buttonMaxRange.
			percentage = Mathf.Clamp01(value); 			
			sliderButton.transform.localPosition = Vector3.Lerp (buttonMinRange, buttonMaxRange, percentage);
			if (progressBar)
			{
				progressBar.Progress = percentage;
			}
						 
			// Setting quiet lets code move the slider without calling PercentUpdate.
			if (!quiet)
				PercentUpdate(percentage);
		}
		get { return percentage; }
	}
	
	public virtual void PercentUpdate(float update)
	{		
	}
	
	public override void OnInputMove(ref RaycastHit hit, bool pressed)
	{
		if (pressed)
		{
			if (horizontal)
				Percentage = hit.textureCoord.x;
			else
				Percentage = hit.textureCoord.y;
		}
		
		base.OnInputMove(ref hit, pressed);
	}
	
	public override void OnInputPress()
	{		
		GuiManager.Instance.SetFocus(gameObject);
		base.OnInputPress();
		
	}
	
	public override void OnInputRelease(bool releasedOverObject)
	{
		GuiManager.Instance.SetFocus(null);		
		base.OnInputRelease(releasedOverObject);
	}
}
