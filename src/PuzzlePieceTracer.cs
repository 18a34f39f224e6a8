/*
 * Sends a series of trail effects along a randomly bent curve between two points. BeginEffect
 * builds a four-point spline, gives it to every trail and sends the first one. Update then sends
 * the next trail each time the emit interval ends, until all have gone. IsEffectDone turns true
 * once the last trail is sent and its interval has run out. Start creates the timers, so it must
 * run before BeginEffect.
 */
using UnityEngine;

public class PuzzlePieceTracer : MonoBehaviour 
{
	public BSplineObject 	splineObj;
	public GameObject		startTest;
	public Vector3			pos;
	public float moveRate = 0.5f;
	public float emitRate = 1.0f;
	
	public bool 				doTest = false;
	private BSpline				spline;
	
	private Timers.Interval[]	pulseTimers;
	public BSplineTrailRender[]  pulseList;
	private int					currentEmission;
	private Timers.Interval		emitTimer;
	
	
	public void BeginEffect(Vector3 start, Vector3 destination)
	{
		// Both ends are flattened onto z = 0, so the curve lies in the XY plane.
		start.z = -0;
		destination.z = -0;
		
		// Create the control points by lerping to the 50% mark.
		// Then offset in a random direction.
		Vector3 mid = Vector3.Lerp(start, destination, 0.5f);
		// Crossing with back gives a direction at right angles to the line, as long as the line.
		// For start (0,0) and destination (4,0) it is (0,-4,0), so the midpoint (2,0) moves by up
		// to 1 unit either way.
		Vector3 offsetDir = Vector3.Cross((start - destination), Vector3.back);
		mid += offsetDir * Random.Range(-0.25f, 0.25f);
		
		Vector3[] list = new Vector3[4];
		list[0] = start;
		list[1] = mid;
		
		mid = Vector3.Lerp(start, destination, 0.75f);
		offsetDir = Vector3.Cross((start - destination), Vector3.back);
		mid += offsetDir * Random.Range(0.25f, -0.25f);
		
		
		list[2] = mid;
		list[3] = destination;
		
		splineObj.BuildSpline(list);
		spline = splineObj.GetSpline();
		
		// Kick off the animation by kicking off the emitters.
		currentEmission = 1;
		emitTimer.StartTimer();
		for(int i = 0; i < pulseList.Length; i++)
		{
			pulseList[i].SetupMesh(spline);
		}
		pulseTimers[0].StartTimer();
		pulseList[0].SendTrail();
	}
	
	public bool 				IsEffectDone{ get{ 
		// Before Start has created the timer, the effect counts as done.
		if(emitTimer == null)
			return true;
		
		if(currentEmission < pulseList.Length)
			return false;
		
		return emitTimer.IsDone; } }
	
	private void Start()
	{
		pulseTimers = new Timers.Interval[pulseList.Length];
		emitTimer = new Timers.Interval(emitRate);
		for(int j = 0; j < pulseTimers.Length; j++)
		{
			pulseTimers[j] = new Timers.Interval(moveRate);
		}
	}
	
	private void Update()
	{
		if(currentEmission < pulseList.Length && emitTimer.IsDone)
		{
			emitTimer.StartTimer();
			pulseTimers[currentEmission].StartTimer();
			
			pulseList[currentEmission].SendTrail();
			currentEmission++;
			
		}
	}	
}
