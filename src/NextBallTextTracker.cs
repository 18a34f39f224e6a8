/*
 * While GameState reports the next ball in use, holds this object at its starting local position.
 * Otherwise it moves the object to 100 units up, and it only acts when that state flips.
 */
using UnityEngine;

public class NextBallTextTracker : MonoBehaviour 
{
	Vector3 position;
	public bool				trackMusic = false;
	bool currentNextBallState = true;
	
	void Start () 
	{
		position = transform.localPosition;
		// Starting from the opposite state makes the first Update place the object.
		currentNextBallState = !GameState.Instance.IsUsingNextBall();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(currentNextBallState != GameState.Instance.IsUsingNextBall() )
		{
			if(GameState.Instance.IsUsingNextBall() == true)
			{
				transform.localPosition = position;
			}
			else
			{
				transform.localPosition = (Vector3.up*100.0f);
			}
			
			currentNextBallState = GameState.Instance.IsUsingNextBall();
		}
	}
}
