/*
 * Interval keeps only a start time, a running flag and the seconds frozen by StopTimer, and IsDone
 * and T rebuild everything from these and the chosen clock on each read. T turns elapsed/interval
 * into a 0..1 value by direction, then reshapes it by interpolation style. LerpFloat, LerpVector
 * and LerpColor blend their two endpoints by T, Elapsed exposes the raw seconds, and RealDelta
 * separately caches a real-time delta.
 */
using UnityEngine;

//---------------------------------------------------------------------------------
// Timers
//
// Intervals of game or real time. Nothing updates them: each reads its clock when
// asked, so T is always where the clock says it is.
//
//---------------------------------------------------------------------------------

public class Timers
{
	public enum State
	{
		None,
		Create,
		Down,
		Up,
		In,
		Out,
		Pause,
		Stage1,
		Stage2,
		Stage3,
		Stage4,
		Stage5
	}
	
	public enum TimeDirection
	{
		Forward,
		Reverse,
		LoopForward,
		LoopPingPong,
		TimeIn,		// towards 1, as Forward
		TimeOut		// back towards 0, as Reverse
	}
	
	public enum TimeSource
	{
		GameTime,
		RealTime
	}
	
	public enum InterpolationStyle
	{
		Linear,
		RampUp,
		SmoothWave
	}
	
	//----------------------------------------------------------------------------
	
	public class Interval
	{
		float interval;
		float startTime;
		float stoppedElapsed;
		bool started = false;
		bool running = false;
		State state = State.None;
		TimeDirection direction = TimeDirection.Forward;
		InterpolationStyle style = InterpolationStyle.Linear;
		
		public TimeSource Source = TimeSource.GameTime;
		
		public Interval() : this(1.0f)
		{
		}
		
		public Interval(float interval)
		{
			this.interval = interval;
		}
		
		float Now
		{
			// startTime is read from this clock, so changing Source while a timer runs subtracts
			// one clock's start from the other clock's now.
			get { return (Source == TimeSource.RealTime) ? Time.realtimeSinceStartup : Time.time; }
		}
		
		// Seconds since the timer started, frozen while stopped.
		protected float ElapsedSeconds
		{
			get { return running ? (Now - startTime) : stoppedElapsed; }
		}
		
		public void StartTimer()
		{
			// Always restarts from zero and discards seconds frozen by an earlier StopTimer, so
			// stopping and then starting does not resume.
			startTime = Now;
			started = true;
			running = true;
		}
		
		public void StartTimer(State state)
		{
			this.state = state;
			StartTimer();
		}
		
		public void StartTimer(float interval)
		{
			this.interval = interval;
			StartTimer();
		}
		
		public void StartTimer(float interval, State state)
		{
			this.interval = interval;
			StartTimer(state);
		}
		
		public void StopTimer()
		{
			// Read before running is cleared so the live value is frozen; a second StopTimer keeps
			// the first frozen value.
			stoppedElapsed = ElapsedSeconds;
			running = false;
		}
		
		public void Reset(bool start, State state)
		{
			this.state = state;
			running = false;
			// Clearing started keeps IsDone false until the next StartTimer, even for a zero
			// interval.
			started = false;
			stoppedElapsed = 0.0f;
			if (start)
				StartTimer();
		}
		
		public void SetTimerDirection(TimeDirection dir)
		{
			direction = dir;
		}
		
		public void SetInterpolationStyle(InterpolationStyle style)
		{
			this.style = style;
		}
		
		public State TimerState
		{
			get { return state; }
		}
		
		// Running from its start until it is stopped, done or not.
		public bool IsTimerRunning
		{
			get { return running; }
		}
		
		// A looping timer is never done.
		public bool IsDone
		{
			get
			{
				if (!started || direction == TimeDirection.LoopForward || direction == TimeDirection.LoopPingPong)
					return false;
				// Once started, a zero interval is done at once; a stopped timer compares its
				// frozen seconds, so one stopped short of the interval stays not done.
				return ElapsedSeconds >= interval;
			}
		}
		
		public bool IsDoneWithState(State state)
		{
			return this.state == state && IsDone;
		}
		
		public bool IsTimerRunningWithState(State state)
		{
			return this.state == state && IsTimerRunning;
		}
		
		public float T
		{
			get
			{
				// Example: interval 2 with 3 s elapsed gives t = 1.5 before shaping; a
				// non-positive interval counts as complete (t = 1).
				float t = (interval > 0.0f) ? (ElapsedSeconds / interval) : 1.0f;
				switch (direction)
				{
				case TimeDirection.LoopForward:
					t = t - Mathf.Floor(t);
					break;
				case TimeDirection.LoopPingPong:
					// Period of 2: t = 1.5 stays 1.5 and folds to 0.5, and t = 2.5 becomes 0.5, so
					// t rises from 0 to 1 and falls back.
					t = t - 2.0f * Mathf.Floor(t * 0.5f);
					if (t > 1.0f)
						t = 2.0f - t;
					break;
				case TimeDirection.Reverse:
				case TimeDirection.TimeOut:
					// Clamped first, so Reverse with 0.5 s of a 2 s interval gives 0.75, and it
					// ends at 0.
					t = 1.0f - Mathf.Clamp01(t);
					break;
				default:
					t = Mathf.Clamp01(t);
					break;
				}
				
				// Style shapes t after direction: RampUp turns 0.5 into 0.25, while SmoothWave
				// leaves 0, 0.5 and 1 in place and eases both ends.
				if (style == InterpolationStyle.RampUp)
					return t * t;
				if (style == InterpolationStyle.SmoothWave)
					return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
				return t;
			}
		}
	}
	
	//----------------------------------------------------------------------------
	
	public class LerpFloat : Interval
	{
		float from;
		float to;
		
		public LerpFloat(float from, float to, float interval) : base(interval)
		{
			this.from = from;
			this.to = to;
		}
		
		public float Position
		{
			// T stays within 0..1 for every direction, so this stays between from and to; from 10
			// to 20 at T 0.25 gives 12.5.
			get { return from + (to - from) * T; }
		}
	}
	
	public class LerpVector : Interval
	{
		Vector3 from;
		Vector3 to;
		
		public LerpVector(Vector3 from, Vector3 to, float interval) : base(interval)
		{
			this.from = from;
			this.to = to;
		}
		
		public Vector3 Position
		{
			get { return Vector3.Lerp(from, to, T); }
		}
	}
	
	public class LerpColor : Interval
	{
		Color from;
		Color to;
		
		public LerpColor(Color from, Color to, float interval) : base(interval)
		{
			this.from = from;
			this.to = to;
		}
		
		public Color ColorValue
		{
			get { return Color.Lerp(from, to, T); }
		}
	}
	
	//----------------------------------------------------------------------------
	// A stopwatch of game time.
	
	public class Elapsed : Interval
	{
		public float ElapsedTime
		{
			get { return ElapsedSeconds; }
		}
	}
	
	//----------------------------------------------------------------------------
	// Real seconds since the last frame this was read in; the same value all frame.
	
	public class RealDelta
	{
		float lastTime = -1.0f;
		float delta = 0.0f;
		
		public float Delta
		{
			get
			{
				float now = Time.realtimeSinceStartup;
				if (now != lastTime)
				{
					// The first read gives 0 because there is no earlier time; a later read at an
					// unchanged clock value returns the cached delta.
					delta = (lastTime < 0.0f) ? 0.0f : (now - lastTime);
					lastTime = now;
				}
				return delta;
			}
		}
	}
}
