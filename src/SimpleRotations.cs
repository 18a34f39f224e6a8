/*
 * Spins this object continuously about a world or parent-relative axis from a captured starting
 * rotation. Start records the base rotation, a random starting angle and a random axis. Update
 * adds Rotation degrees per second, using either Time.deltaTime or a Timers.RealDelta, and
 * rebuilds the rotation from the base each frame.
 */
using UnityEngine;

public class SimpleRotations : MonoBehaviour {
    private float CurrentRotation;
    private Quaternion startRotation;
    private Vector3 randomVector;
    /// <summary>
    /// Read instead of Time.deltaTime when realtimeTimer is set.
    /// </summary>
    Timers.RealDelta realTime = new Timers.RealDelta();
    public float Rotation = 90;
    public bool realtimeTimer = false;
    public bool local = false;
    public rotationaxis RotationAxis = rotationaxis.YAxis;
    public enum rotationaxis
    {
        XAxis,
        YAxis,
        ZAxis,
        Random
    }
    
    // Use this for initialization
    void Start () {
        if (!transform) return;
        if (local)
            startRotation = transform.localRotation;
        else
            startRotation = transform.rotation;
        // A random starting angle keeps several copies from turning in step.
        CurrentRotation = Random.Range(0f,360f);
        // Used only by the Random axis option; picked once, so each object keeps its own fixed
        // axis.
        randomVector = Random.insideUnitSphere;
    }
	
	// Update is called once per frame
	void Update () {
        if (!transform) return;
        float timestep;
        if (realtimeTimer)
        {
            timestep = realTime.Delta;
        }
        else
        {
            timestep = Time.deltaTime;
        }
        // Example: Rotation 90 with a frame of 0.02 seconds adds 1.8 degrees; the total
        // accumulates and is applied to startRotation rather than to the current rotation.
        CurrentRotation += Rotation * timestep;
        if (!local)
        {
            // Multiplying on the left applies the spin about a world-space axis.
            if (RotationAxis == rotationaxis.YAxis)
                transform.rotation = Quaternion.AngleAxis(CurrentRotation, Vector3.up) * startRotation;
            else if (RotationAxis == rotationaxis.XAxis)
                transform.rotation = Quaternion.AngleAxis(CurrentRotation, Vector3.left) * startRotation;
            else if (RotationAxis == rotationaxis.ZAxis)
                transform.rotation = Quaternion.AngleAxis(CurrentRotation, Vector3.forward) * startRotation;
            else if (RotationAxis == rotationaxis.Random)
                transform.rotation = Quaternion.AngleAxis(CurrentRotation, randomVector) * startRotation;
        }
        else
        {
            // With localRotation, the left-multiplied spin turns about the axis in the parent's
            // space; Vector3.left makes positive Rotation turn opposite to a spin about
            // Vector3.right.
            if (RotationAxis == rotationaxis.YAxis)
                transform.localRotation = Quaternion.AngleAxis(CurrentRotation, Vector3.up) * startRotation;
            else if (RotationAxis == rotationaxis.XAxis)
                transform.localRotation = Quaternion.AngleAxis(CurrentRotation, Vector3.left) * startRotation;
            else if (RotationAxis == rotationaxis.ZAxis)
                transform.localRotation = Quaternion.AngleAxis(CurrentRotation, Vector3.forward) * startRotation;
            else if (RotationAxis == rotationaxis.Random)
                transform.localRotation = Quaternion.AngleAxis(CurrentRotation, randomVector) * startRotation;
        }
    }
}
