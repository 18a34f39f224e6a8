using UnityEngine;

public class PowerWheelActivate : SpriteRender
{
	// turn rate per second
	public float turnRate = 1.0f;
	
	/// <summary>
	/// All timers run on real time so the animation keeps playing when game time is paused or
	/// scaled.
	/// </summary>
	Timers.LerpVector scale = new Timers.LerpVector(Vector3.zero, Vector3.one, 0.5f);
	Timers.LerpFloat frameRate = new Timers.LerpFloat(0, 15, 1);
	Timers.LerpColor colorRange = new Timers.LerpColor(Color.white, Color.cyan, 0.75f);
	
	Vector3 startScale;

	public bool outerRing = false;
	
	
	bool lastState;
	int lastCharges;
	
	bool IsEnabled()
	{
		// disabled if any powerups are on the board
		return LevelState.Instance.IsPowerWheelCharged && 
				(outerRing || BallRenderer.Instance.GetNumPowerups() == 0);
	}
	
	// Use this for initialization
	void Start ()
	{
		lastState = IsEnabled();
		
		startScale = this.gameObject.transform.localScale;
		
		// do real time?
		scale.Source = Timers.TimeSource.RealTime;
		frameRate.Source = Timers.TimeSource.RealTime;
		colorRange.Source = Timers.TimeSource.RealTime;
					
		frameRate.SetTimerDirection(Timers.TimeDirection.LoopForward);
		
		frameRate.StartTimer();
		
		colorRange.SetTimerDirection(Timers.TimeDirection.LoopPingPong);
		
		colorRange.StartTimer();
		
		renderer.enabled = lastState;
		
		lastCharges = 0;
				
		Setup(2, false, false);		
	}
	
	// Update is called once per frame
	void Update ()
	{		
		// if we become active, play the animation
		if (lastState != IsEnabled())
		{
			lastState = IsEnabled();
			
			// animate in or out
			scale.SetTimerDirection(lastState ? Timers.TimeDirection.Forward : 
					Timers.TimeDirection.Reverse);
			
			scale.StartTimer();
		}
		
		// disable the update logic if we don't need it
		if (scale.IsDone && !lastState)
		{
			renderer.enabled = lastState;
			
			// no update!
			if (!lastState)
				return;
		}
		
		if (lastState)
			renderer.enabled = true;
		
		// set our scale
		Vector3 sc = new Vector3(startScale.x * scale.Position.x , startScale.y * scale.Position.y, 
			startScale.z * scale.Position.z);
		this.gameObject.transform.localScale = sc;
		
		ClearSprites();

		// animate the power up			
		if (outerRing)
		{
			AddSpriteRotated(0.0f, 0.0f, 0.0f, 1.0f, Mathf.PI * turnRate * Time.realtimeSinceStartup,
				ref fullUV);
		}
		else
		{
			Rect spriteUV = AnimatedAtlas(
					(int)frameRate.Position,
					ref fullUV,
					4, 4
			);		
			AddSpriteRotated(0.0f, 0.0f, 0.0f, 1.0f, Mathf.PI * turnRate * Time.realtimeSinceStartup,
				ref spriteUV);
		}
		
		// change our color pulse if we get more power yo
		if (lastCharges != LevelState.Instance.PowerWheelCharges)
		{
			// Charges 5 to 8 each get their own pulse colour; other counts keep the current colour
			// but restart the pulse.
			switch (LevelState.Instance.PowerWheelCharges)
			{
			case 5:
				colorRange = new Timers.LerpColor(Color.white, new Color(0.0f, 1.0f, 0.75f), 0.5f);
				break;
			case 6:
				colorRange = new Timers.LerpColor(Color.white, new Color(0.55f, 0.55f, 1.0f), 0.5f);
				break;
			case 7:
				colorRange = new Timers.LerpColor(Color.white, new Color(1.0f, 0.55f, 0.25f), 0.5f);
				break;
			case 8:
				colorRange = new Timers.LerpColor(Color.white, new Color(1.0f, 0.94f, 0.55f), 0.5f);
				break;
			}
			
			lastCharges = LevelState.Instance.PowerWheelCharges;
			
			colorRange.Source = Timers.TimeSource.RealTime;
			colorRange.SetTimerDirection(Timers.TimeDirection.LoopPingPong);
			colorRange.StartTimer();
		}
		
		renderer.material.color = colorRange.ColorValue;
	}
}
