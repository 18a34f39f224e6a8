using UnityEngine;

//---------------------------------------------------------------------------------
// Timer
//
// A component that keeps the game time since it was started.
//
//---------------------------------------------------------------------------------

public class Timer : MonoBehaviour
{
	Timers.Elapsed elapsed = new Timers.Elapsed();
	
	public void StartTimer()
	{
		elapsed.StartTimer();
	}
}
