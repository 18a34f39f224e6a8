/*
 * Pulses a glow whose size follows a looping timer, and hides it while the timer is at or above
 * the level's power wheel percentage.
 */
using UnityEngine;

public class PowerWheelGlow : MonoBehaviour
{
    private Timers.Interval glowTimer;
    public float rate = 0.75f;
    Vector3 scale = Vector3.one;

    private void Start()
    {
        glowTimer = new Timers.Interval(rate);
        glowTimer.SetTimerDirection(Timers.TimeDirection.LoopForward);
        glowTimer.StartTimer();
    }

    void Update()
    {
        float percentage = glowTimer.T;

        // For example, at 0.5 the glow grows to 0.425 scale, then stays at zero until the loop
        // restarts.
        if (percentage < LevelState.Instance.PowerWheelPercentage)
        {
            scale.x = percentage;
            scale.y = percentage;
            gameObject.transform.localScale = scale * 0.85f;
        }
        else
        {
            gameObject.transform.localScale = Vector3.zero;
        }
    }
}
