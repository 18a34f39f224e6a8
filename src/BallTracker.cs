/*
 * Keeps a compact array of up to 50 balls, each with a TrackerID that matches its slot, and finds
 * the group of balls linked by near contact to a seed ball. TrackBall appends and ReleaseTrack
 * swap-removes, so slots 0 to NumActiveBalls − 1 stay filled. DoSearch needs StartSearchID set
 * first to an index below NumActiveBalls. It clears the Searched flags, calls
 * SnapshotAndCachePosition on each ball, then flood-fills from the seed with Search, writing each
 * reached ball once into CollisionList, whose first NumCollisions entries are valid.
 */
using System;
using UnityEngine;
public class BallTracker
{
	private int totalBalls = 0;
	private float marbleRadius = 1.0f;
    private const int c_MaxBalls = 50;
	private BallDescriptor[] balls;
	private bool collisionDirty = false;
	
	public BallDescriptor[] CollisionList {
		get {
			return collisionList;
		}
	}
	
	public BallDescriptor[] ActiveList {
		get {
			return balls;
		}
	}
	
	private float connectRadius = 1.1f;
	
	public bool IsCollisionsDirty {
		get {
			return collisionDirty;
		}
		set {
			collisionDirty = value;	
		}
	}
	
	public int StartSearchID {
		set {
			startSearchIndex = value;	
		}
	}
	
	BallDescriptor[] collisionList;
	/// <summary>
	/// Each ball is written at most once per search, so 50 slots hold every tracked ball.
	/// </summary>
	private const Int32 c_CollisonListSize = c_MaxBalls;
	
	private int totalCollisions = 0;
	
	public int NumCollisions {
		get {
			return totalCollisions;
		}
	}
	
	public int NumActiveBalls {
		get {
			return totalBalls;
		}
	}
	
	public BallTracker () {
		balls = new BallDescriptor[c_MaxBalls];
		collisionList = new BallDescriptor[c_CollisonListSize];   	
	}
	
	public void ValidateBalls() {
		for (int i = 0; i < totalBalls; ++i) {
			if (balls[i].TrackerID != i) 
				Debug.LogError("Ball ID is not equal to the index on " + balls[i].gameObject.name);
		}
	}
	
	public void TrackBall(BallDescriptor ball) {
		ValidateBalls();
		
		if (ball.TrackerID >= 0) {
			Debug.LogError("Ball already appears to be added to the list");
		}
		for (int i = 0; i < totalBalls; ++i) {
			if (balls[i].gameObject == ball.gameObject){ 
				Debug.LogError("Ball added to track list twice");
			}
		}
		
		// connectRadius ends as (1 × 1.3 × 2)², that is 2.6² = 6.76, a squared distance.
		marbleRadius = 1;
		connectRadius = marbleRadius * 1.3f;
		connectRadius *= 2;
		connectRadius *= connectRadius;
		
		// The checks above only log and do not stop the append; the 50-slot array caps how many
		// balls fit.
		ball.TrackerID = totalBalls;
		balls[totalBalls] = ball;
		balls[totalBalls].Searched = false;
		totalBalls++;
		ValidateBalls();
	}
	
	public void ReleaseTrack(BallDescriptor ball)
	{
		ValidateBalls();
		
		if (ball.TrackerID < 0) {
			return;
		}
		
		// The last ball moves into the freed slot and takes its ID. For example, with 4 balls,
		// removing ID 1 moves slot 3 into slot 1. Removing the last ball copies it onto itself
		// before its slot is cleared.
		balls[ball.TrackerID] = balls[totalBalls -1];
		balls[ball.TrackerID].TrackerID =  ball.TrackerID;
		
		ball.TrackerID = -1;
		balls[totalBalls -1] = null;
		totalBalls--;
		ValidateBalls();
	}
	
	// Give a seed to start searching from
	const float c_SearchDistanceFactor = 1.2f;
	
	/// <summary>
	/// Returns how many balls were reached from index, itself included, or 0 for an out-of-range
	/// index. Both balls are marked Searched before recursing, so no ball is visited or listed
	/// twice.
	/// </summary>
	public int Search(int index)    
	{ 
		if (index < 0 || index >= totalBalls) 
			return 0;
			
		int collisions = 0;
  
		if (balls[index] == null)
			Debug.LogError("Tracker doesn't exist on index " + index);
		if (balls[index] == null)
			Debug.LogError("Ball updater not assigned on index " + index);
			
		Vector3 centerBall = balls[index].Position;
		float centerBallRadius = balls[index].Radius;
				
		for (int i = 0; i < totalBalls; i++)
		{
			if (balls[i].Searched || i == index) continue;
			
			Vector3 diff = balls[i].Position - centerBall;
			
			// Two balls link when their centers are closer than 1.2 times the sum of their radii,
			// squared to compare with sqrMagnitude; radii 0.5 and 0.5 give 1.2² = 1.44.
			float searchRadius = balls[i].Radius;
			searchRadius += centerBallRadius;
			searchRadius *= c_SearchDistanceFactor;
			searchRadius *= searchRadius;
			
			if (diff.sqrMagnitude < searchRadius)  
			{
				if (balls[i].gameObject.active == false)
					Debug.LogError("an inactive ball ended up with a collision" + balls[i].gameObject.name);
				
				collisionList[totalCollisions] = balls[i];
				totalCollisions++;
				
				balls[index].Searched = true;
				balls[i].Searched = true;
				
				collisions += Search(i);
			}
		}
		++collisions;
		return collisions;
	}
	
	private int startSearchIndex = -1;
	
	
	public int DoSearch()
	{
		totalCollisions = 0;
		
		if (startSearchIndex >= totalBalls) {
			Debug.Log("Start index is greater than the total number of balls " + startSearchIndex);	
			return 0;
		}
		
		for (int i = 0; i < totalBalls; ++i) {
			balls[i].Searched = false;
			balls[i].SnapshotAndCachePosition();
		}
		
		for (int i = 0; i < collisionList.Length; ++i){
			collisionList[i] = null;	
		}
		
		// The seed is listed and marked first, so the recursion never adds it again.
		collisionList[0] = balls[startSearchIndex];
		balls[startSearchIndex].Searched = true;
		totalCollisions++;
		Search( startSearchIndex );
				
		return totalCollisions;
	}
}
