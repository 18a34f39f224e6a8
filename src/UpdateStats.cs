/*
 * Makes sure the object has a Timer, reusing one already attached or adding a new one, then starts
 * it and calls SetStat.
 */
using UnityEngine;

public class UpdateStats : MonoBehaviour
{
    public int stage = 0;
    private Timer timer;
    private bool firstFrame = true;

    // Use this for initialization
    void Start()
    {
        timer = GetComponent(typeof(Timer)) as Timer;
        if (!timer) timer = gameObject.AddComponent(typeof(Timer)) as Timer;
        // If no Timer could be obtained, the error is logged and SetStat is skipped.
        if (!timer)
        {
            Debug.LogError("Unable to get access to the timer. " + transform.gameObject.name);
            return;
        }
        timer.StartTimer();
        SetStat();
    }

    private void SetStat()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
