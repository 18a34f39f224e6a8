/*
 * Implements a draggable slider whose value T runs from 0 to 1, with the ScrollButton object as
 * its knob. Start seeds T from the saved music, sound-effect or drop-speed setting chosen by
 * action. Update then maps the mouse onto T while dragging, places the knob, passes T through any
 * scrollEvents subscriber, and writes T back to GameState for those settings. Music and
 * sound-effect bars hide themselves whenever that sound type is disabled.
 */
using UnityEngine;

public class ScrollBar : MonoBehaviour
{
    public enum ScrollState
    {
        Default,
        Music,
        SoundFX,
        DropSpeed,
        Resolution
    }

    public enum Direction
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// A subscriber receives the clamped value and returns the value to keep, so it can snap or
    /// limit T; with several subscribers, only the last one's return value is kept.
    /// </summary>
    public delegate float ScrollUpdate (float t);
    public event ScrollUpdate scrollEvents;

    public float T;
    public float Scale = 0.04f;
    public GameObject ScrollButton;

    public ScrollState action = ScrollState.Default;
    public bool Visible = true;
    public Direction dir = Direction.Vertical;
    public bool Dragging;
    public Vector3 position;
    public float MouseMin;
    public float MouseMax;
	
    public void SetVisibility (bool state)
    {
        this.Visible = state;
    }

    public float GetScrollValue()
    {
        return T;
    }
    public bool IsDragging()
    {
        return Dragging;
    }
    public void SetScrollValue(float newT)
    {
        if (newT < 0.0f)
            newT = 0.0f;
        if (newT > 1.0f)
            newT = 1.0f;
        T = newT;
        if (scrollEvents != null)
        {
            T = scrollEvents(T);
        }
    }

    // Use this for initialization
    void Start()
    {
        if (action == ScrollState.Music)
            T = GameState.Instance.GetMusicVolume();
        if (action == ScrollState.SoundFX)
            T = GameState.Instance.GetFXVolume();
        if (action == ScrollState.DropSpeed)
            T = GameState.Instance.GetGameSpeed();
        this.position = this.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        float prevT = T;

        if (Utils.IsMousePressed())
        {
            // Dragging starts only while the cursor is over the knob, but it then lasts until
            // release, even if the cursor leaves the knob.
            if (Utils.IsMouseOverObject(this.ScrollButton))
                Dragging = true;

            if (Dragging)
            {
                Vector3 mouse = Utils.MouseWorldPos;
                // MouseMin and MouseMax are the mouse coordinates that map to 0 and 1; with -1 and
                // 1, a cursor at 0 gives T = 0.5.
                float range = (MouseMax - MouseMin);
                if (dir == Direction.Vertical)
                    T = (mouse.y - MouseMin) / range;
                else
                    T = (mouse.x - MouseMin) / range;
            }
        }
        else
        {
            Dragging = false;
        }
        Vector3 knobPos = ScrollButton.transform.localPosition;
        if (T < 0.0f) T = 0.0f;
        if (T > 1.0f) T = 1.0f;
        // The vertical case is negated so that T = 0 sits at the top (y = Scale/2) and T = 1 at
        // the bottom; the knob uses T before scrollEvents adjusts it.
        if (dir == Direction.Vertical)
            knobPos.y = -(T * Scale - Scale / 2);
        else
            knobPos.x = T * Scale - Scale / 2;

        if (Dragging && scrollEvents != null)
        {
            T = scrollEvents(T);
        }

        // Drop speed is written every frame whether it changed or not; the volume bars below write
        // only when T moved during this frame's Update.
        if (action == ScrollState.DropSpeed)
        {
            GameState.Instance.SetGameSpeed(T);
        }

        if (action == ScrollState.Music)
        {
            if (GameState.Instance.IsMusicEnabled() && prevT != T)           
                GameState.Instance.SetMusicState(true, T);
            SetVisibility(GameState.Instance.IsMusicEnabled());
        }
        if (action == ScrollState.SoundFX)
        {
            if (GameState.Instance.IsSoundFXEnabled() && prevT != T)
                GameState.Instance.SetSoundFXState(true, T);
            SetVisibility(GameState.Instance.IsSoundFXEnabled());
        }


        if (Visible)
        {
            transform.localPosition = position;
            knobPos.z = -1.0f;
        }
        else
        {
            // Hidden bars are moved out of place and their knob pushed back in depth rather than
            // disabled, so Update keeps running.
            transform.localPosition = Vector3.up * 100.0f;
            knobPos.z = -100.0f;
        }
        if (ScrollButton)
        {
            ScrollButton.transform.localPosition = knobPos;
        }
    }
}
