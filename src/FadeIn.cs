/*
 * Sets the object's alpha to one minus the interval timer's value, once in Start and again every
 * frame.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour
{
    Timers.Interval timer;
    public float rate = 1f;

    void Start()
    {
        timer = new Timers.Interval(rate);
        timer.StartTimer();
        Utils.SetAlphaColor(gameObject, 1f - timer.T, true);
    }

    void Update()
    {
        Utils.SetAlphaColor(gameObject, 1f - timer.T, true);
    }
}
