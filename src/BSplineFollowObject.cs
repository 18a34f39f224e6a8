using UnityEngine;

//---------------------------------------------------------------------------------
// BSplineFollowObject
//
// Moves its object along a curve from start to end over followTime seconds,
// scaling it through the given scales on the way. The curve bows out from the
// straight line by bend times its length, across it in the screen plane.
//
//---------------------------------------------------------------------------------

public class BSplineFollowObject : MonoBehaviour
{
	public float followTime = 1.0f;
	public float bend = 0.25f;
	
	BSpline spline;
	InterpVector3Array scales;
	Timers.Interval followTimer;
	
	public void BeginFollowingSpline(Vector3 start, Vector3 end, Vector3[] scales)
	{
		Vector3 middle = Vector3.Lerp(start, end, 0.5f) + Vector3.Cross(end - start, Vector3.back) * bend;
		Vector3[] points = new Vector3[] { start, middle, end };
		spline = new BSpline(2, 50);
		spline.InsertPoints(ref points, points.Length);
		
		this.scales = new InterpVector3Array(scales);
		followTimer = new Timers.Interval(followTime);
		followTimer.StartTimer();
		Follow();
	}
	
	public bool IsDoneFollowing
	{
		get { return followTimer != null && followTimer.IsDone; }
	}
	
	void Follow()
	{
		transform.position = spline.GetPoint(followTimer.T);
		transform.localScale = scales.GetValue(followTimer.T);
	}
	
	void Update()
	{
		if (followTimer != null)
			Follow();
	}
}
