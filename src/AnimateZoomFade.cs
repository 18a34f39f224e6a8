using UnityEngine;

//---------------------------------------------------------------------------------
// AnimateZoomFade
//
// Brings its object in or out over animateTime seconds: zoom scales it from
// nothing to its own scale, fade takes its alpha from 0 to 1. An object animated
// out with deactivate is made inactive, children and all, when it is done. It
// starts in; asking for the way it is already going does nothing.
//
//---------------------------------------------------------------------------------

public class AnimateZoomFade : MonoBehaviour
{
	public float animateTime = 0.5f;
	
	Timers.Interval timer;
	Vector3 baseScale;
	bool zoom;
	bool fade;
	bool deactivate;
	bool animating = false;
	bool shown = true;
	
	void Awake()
	{
		baseScale = transform.localScale;
	}
	
	public void AnimateIn(bool zoom, bool deactivate, bool fade)
	{
		if (!shown)
			Begin(Timers.TimeDirection.Forward, zoom, false, fade);
	}
	
	public void AnimateOut(bool zoom, bool deactivate, bool fade)
	{
		if (shown)
			Begin(Timers.TimeDirection.Reverse, zoom, deactivate, fade);
	}
	
	void Begin(Timers.TimeDirection direction, bool zoom, bool deactivate, bool fade)
	{
		shown = direction == Timers.TimeDirection.Forward;
		this.zoom = zoom;
		this.fade = fade;
		this.deactivate = deactivate;
		timer = new Timers.Interval(animateTime);
		timer.SetTimerDirection(direction);
		timer.StartTimer();
		animating = true;
		Animate();
	}
	
	void Animate()
	{
		float t = timer.T;
		if (zoom)
			transform.localScale = baseScale * t;
		if (fade)
			Utils.SetAlphaColor(gameObject, t, true);
		if (timer.IsDone)
		{
			animating = false;
			if (deactivate)
				Utils.SetObjectActive(gameObject, false, true);
		}
	}
	
	void Update()
	{
		if (animating)
			Animate();
	}
}
