/*
 * Slider over Screen.resolutions. Start picks the entry nearest the current window size and sets
 * the handle to its position. While dragging, the label follows the entry the interpolator maps
 * the handle to, and release snaps the handle onto that entry. Disabling the slider applies the
 * entry, passing the linked state button's clicked state.
 */
using UnityEngine;

public class ResolutionSlider : SliderBar {
	
	public CCText resolutionText = null;
	public StateButton windowedState = null;
	
	InterpArray interpolator = new InterpArray();

	void OnDisable ()
	{
		int index;
		float pct;
		// The interpolator, sized in Start to the resolution count, turns the slider percentage
		// into an array index.
		interpolator.Interpolate (Percentage, out index, out pct);
		pct = index / (float)(Screen.resolutions.Length - 1);
		ScreenManager.SetResolution (Screen.resolutions[index].width, Screen.resolutions[index].height, windowedState.ClickState);
	}
	
	// Use this for initialization
	void Start () {

		interpolator.SetArraySize((Screen.resolutions.Length));



		int selectResolution = 0;
		float diff = float.MaxValue;

		for (int i = 0; i < Screen.resolutions.Length; i++)
		{
			// Closeness is the sum of the width and height differences, so only the current size
			// itself scores 0.
			float cur = Mathf.Abs(Screen.width - Screen.resolutions[i].width) + Mathf.Abs(Screen.height - Screen.resolutions[i].height);
			if (cur < diff)
			{
				diff = cur;
				selectResolution = i;
			}
		}

		// Entries are evenly spaced: with 5 resolutions, index 3 sits at 0.75.
		Percentage = selectResolution / (float)(Screen.resolutions.Length - 1);

		OnInputRelease (true);

	}

	void UpdateResolutionText(int index)
	{
		if(!resolutionText) {
			return;
		}
		resolutionText.Text = Screen.resolutions[index].width + "x" + Screen.resolutions[index].height;
	}

	public override void OnInputRelease(bool releasedOverObject)
	{
		int index;
		float pct;
		interpolator.Interpolate(Percentage, out index, out pct);
		pct = index / (float)(Screen.resolutions.Length - 1);
		// The snap is made with IsQuietUpdate set, and the flag is cleared right after.
		IsQuietUpdate = true;
		Percentage = pct;
		IsQuietUpdate = false;

		UpdateResolutionText(index);

		base.OnInputRelease(releasedOverObject);
	}

    public override void PercentUpdate(float update)
    {
		int index;
		float pct;
		interpolator.Interpolate(update, out index, out pct);
		
		UpdateResolutionText (index);
			
		base.PercentUpdate (update);
    }
}
