/*
 * Drives a looping pulse on this object's local scale or on a Projector's orthographic size from a
 * Timers lerp object. Play builds a new timer for the chosen AnimationType and sets the playing
 * flag. Update then copies the timer's Position into the scale or projector size every frame. Stop
 * and StopImmediate change the timer, but they leave playing set.
 */
using UnityEngine;

[AddComponentMenu("RENVEVIA Standard Utils/Animation/Simple Animations")]
public class SimpleAnimations : MonoBehaviour
{
    public enum AnimationType
    {
        None,
        Pulse,
        ProjectorPulse
    }

    /// <summary>
    /// With None, Play still sets playing, but Update then has no case to run.
    /// </summary>
    public AnimationType animationType;

    public bool playOnStart = true;

    public float pulseTime = 1;
    public Vector3 pulseMinSize;
    public Vector3 pulseMaxSize;

    public float projectorMinSize;
    public float projectorMaxSize;

    Timers.LerpVector pulseTimer;
    Timers.LerpFloat projPulseTimer;

    Projector projector;

    bool playing = false;


    public void Start()
    {
        if (playOnStart)
            Play();
    }

    public void Play()
    {
        switch (animationType)
        {
            case AnimationType.Pulse:
                // Each Play call builds a fresh timer that goes from pulseMinSize to pulseMaxSize
                // over pulseTime, and any earlier timer is dropped.
                pulseTimer = new Timers.LerpVector(pulseMinSize, pulseMaxSize, pulseTime);
                pulseTimer.SetInterpolationStyle(Timers.InterpolationStyle.SmoothWave);
                pulseTimer.SetTimerDirection(Timers.TimeDirection.LoopPingPong);
                pulseTimer.StartTimer();
                break;
            case AnimationType.ProjectorPulse:
                // The Projector is fetched only here; without one, Update skips the projector
                // case.
                projector = (Projector)GetComponent(typeof(Projector));
                projPulseTimer = new Timers.LerpFloat(projectorMinSize, projectorMaxSize, pulseTime);
                projPulseTimer.SetInterpolationStyle(Timers.InterpolationStyle.SmoothWave);
                projPulseTimer.SetTimerDirection(Timers.TimeDirection.LoopPingPong);
                projPulseTimer.StartTimer();
                break;
        }

        
        playing = true;
    }

    /// <summary>
    /// Switches the loop to a Forward direction instead of halting; playing stays true, so Update
    /// keeps copying the timer's Position afterward.
    /// </summary>
    public void Stop()
    {
        switch (animationType)
        {
            case AnimationType.Pulse:
                transform.localScale = pulseMinSize;
                if(pulseTimer != null)
                    pulseTimer.SetTimerDirection(Timers.TimeDirection.Forward);
                break;
            case AnimationType.ProjectorPulse:
                if(projPulseTimer != null)
                     projPulseTimer.SetTimerDirection(Timers.TimeDirection.Forward);
                break;
        }
    }

    /// <summary>
    /// Snaps back to the minimum size and stops the timer.
    /// </summary>
    public void StopImmediate()
    {
        switch (animationType)
        {
            case AnimationType.Pulse:
                transform.localScale = pulseMinSize;
                if(pulseTimer != null)
                    pulseTimer.StopTimer();
                break;
            case AnimationType.ProjectorPulse:

                if (projector)
                {
                    projector.orthographicSize = projectorMinSize;
                }
                if(projPulseTimer != null)
                    projPulseTimer.StopTimer();
                break;
        }
    }

    public void Update()
    {
        if (!playing)
            return;

        switch (animationType)
        {
            case AnimationType.Pulse:
                if (pulseTimer == null)
                    break;

                // Overwrites any scale set elsewhere each frame while playing.
                transform.localScale = pulseTimer.Position;
                break;
            case AnimationType.ProjectorPulse:
                if (projPulseTimer == null || projector == null)
                    break;

                projector.orthographicSize = projPulseTimer.Position;
                break;
        }
    }

}
