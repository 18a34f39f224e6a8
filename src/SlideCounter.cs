/*
 * Slides a power-up counter between two local positions. It sits at outPosition while GameState
 * holds at least one power-up of its type, and at inPosition when none are left. A one-second lerp
 * on real time plays whenever that state flips, and its direction is set by the new state. Once
 * the lerp is done, the counter snaps to the end position for the present state.
 */
using UnityEngine;

public class SlideCounter : MonoBehaviour 
{
	public enum Counter		  { Bombs, Lightning, Hourglass, Fire  };
	public Counter				counterType;
	public Vector3				inPosition;
	public Vector3				outPosition;
	
	private Timers.LerpVector		slider;
	private bool					lastOut;
	
	private bool				IsSliderOut { get {
		switch(counterType)
		{
			case Counter.Bombs:
				return GameState.PowerupBombs > 0;
			
			case Counter.Lightning:
				return GameState.PowerupLightning > 0;
				
			case Counter.Hourglass:
				return GameState.PowerupHourglass > 0;
			
			case Counter.Fire:
				return GameState.PowerupFire > 0;
			
		}

		// An unknown counter type counts as having none and stays in.
		return false; } }
		
	private void			Start ()
	{
		// Setting the opposite of the real state makes the first Update see a change and set the
		// lerp direction.
		lastOut = !IsSliderOut;
		slider = new Timers.LerpVector(inPosition, outPosition, 1.0f);
		slider.Source = Timers.TimeSource.RealTime;
		
		transform.localPosition = (IsSliderOut)?(outPosition):(inPosition);
		slider.StartTimer();
	}	
	
	private void 			Update ()
	{
		// Don't handle the event early.
		if(slider == null)
			return;
		
		if(lastOut != IsSliderOut)
		{
			lastOut = IsSliderOut;
			// Going out runs the lerp TimeIn and going in runs it TimeOut.
			slider.SetTimerDirection((lastOut)?(Timers.TimeDirection.TimeIn):(Timers.TimeDirection.TimeOut));
			slider.StartTimer();
		}
		
		// Final update.
		if(slider.IsDone)
		{
			// Once done, the counter snaps to the end matching the present state, even if the lerp
			// ended elsewhere.
			transform.localPosition = (IsSliderOut)?(outPosition):(inPosition);
		}
		else
		{	
			transform.localPosition = slider.Position;
		}
	}
}
