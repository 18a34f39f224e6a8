/*
 * Keeps an overlay on one marble. BeginTrackingMarble stores the ball and shows the object. Each
 * Update places the object one unit lower in z than the ball and, if rotateMarble is set, turns
 * the ball's rotation from radians into degrees about z. StopTrackingMarble acts only for a ball
 * with the same index; it hides the object and parks it at x -1000.
 */
using UnityEngine;

public class SpecialMarbleTracker : MonoBehaviour
{
    public BallDescriptor trackMarble;
    public bool rotateMarble = true;

    public void BeginTrackingMarble(BallDescriptor ball)
    {
        this.trackMarble = ball;
        gameObject.active = true;
        UpdateMarblePosition();
    }

    public bool StopTrackingMarble(BallDescriptor ball)
    {
        // Passing a different ball returns false and tracking goes on.
        if (ball.BallIndex != trackMarble.BallIndex)
        {
            return false;
        }

        gameObject.active = false;
        trackMarble = null;
        transform.position = -Vector3.right * 1000;
        return true;
    }

    public bool IsTrackingMarble
    {
        get { return trackMarble != null; }
    }

    void UpdateMarblePosition()
    {
        Vector3 pos = trackMarble.Position;
        pos.z--;
        gameObject.transform.localPosition = pos;

        if (rotateMarble)
            gameObject.transform.rotation = Quaternion.AngleAxis(Mathf.Rad2Deg * trackMarble.Rotation, Vector3.forward);
        else
            gameObject.transform.rotation = Quaternion.identity;
    }

	void Start()
	{
        gameObject.active = false;
        transform.position = -Vector3.right * 1000;
	}
	
	void Update()
	{
        if (trackMarble)
            UpdateMarblePosition();
	}
}
