/*
 * Animates a dialog in and out and holds the GUI modal lock while it opens and shows. Start builds
 * a real-time interval timer of rate length, makes this object the GuiManager modal owner and
 * places it at the start point. Update then slides it in until the timer is done and holds it.
 * After CloseDialog restarts the timer, Update plays the reverse animation, runs the closed
 * callback and destroys the object.
 */
using UnityEngine;

/// <summary>
/// Only one dialog is tracked at a time: the most recently enabled one becomes the static instance,
/// and disabling that dialog clears it.
/// </summary>
public class DialogController : MonoBehaviour
{
    public delegate void ClosedCallback();

    /// <summary>
    /// Used to specify what the dialog controller will look for.
    /// </summary>
    public enum AnimationEffect
    {
        SlideDown,
        SlideUp,
        SlideLeft,
        SlideRight,
        Fade,
        Zoom,
        ZoomFade,
    }

    /// <summary>
    /// SlideDown moves between landscapePos and the same point with y set to distance. Zoom scales
    /// from zero, Fade sets alpha and ZoomFade does both, while the other styles only place the
    /// dialog at landscapePos.
    /// </summary>
    public AnimationEffect animationStyle;
    public Vector3 landscapePos;
    public Vector3 portraitPos;

    public Timers.Interval timer;
    /// <summary>
    /// Chooses whether every placement below writes localPosition or the world position.
    /// </summary>
    public bool localPos;
    /// <summary>
    /// Although it is public, Start overwrites it with the scale read after AutoScalar's baseline,
    /// and zoom uses it as the full size.
    /// </summary>
    public Vector3 startScale;

    private ClosedCallback closedCallback = null;
		
    public static DialogController s_DlgController;

    private enum state
    {
        slideIn,
        slideOut,
        hold,
    }

    /// <summary>
    /// Length given to the interval timer; the same timer times both the opening and the closing
    /// animation.
    /// </summary>
    public float rate = 0.75f;
    public float distance = 30;
    private state current = state.slideIn;

		
    public static DialogController Instance
    {
        get
        {
            return s_DlgController;
        }
    }
		
    public static bool IsDialogOpen
    {
        get{
			return (s_DlgController != null);
		}
    }

    /// <summary>
    /// Closes the dialog using the default animation and closed behavior.
    /// </summary>
    public void CloseDialog()
    {
        // This overload keeps any callback that an earlier CloseDialog(callback) stored. The modal
        // owner is cleared outright, so GUI input reaches other objects while the close animation
        // plays.
        current = state.slideOut;
        timer.StartTimer();
        if (GuiManager.Instance != null)
            GuiManager.Instance.SetModalOwner(null);
    }

    /// <summary>
    /// Closed the dialog using the default animation and takes a function callback when done.
    /// </summary>
    public void CloseDialog(ClosedCallback callback)
    {
        closedCallback = callback;
        current = state.slideOut;
        timer.StartTimer();
        if (GuiManager.Instance != null)
            GuiManager.Instance.SetModalOwner(null);
    }

    /// <summary>
    /// Called when this script is starting.
    /// </summary>
    void OnEnable()
    {
        s_DlgController = this;
    }

    void OnDisable()
    {
        if (s_DlgController == this)
            s_DlgController = null;
    }

    // Use this for initialization
    void Start()
    {
			
        timer = new Timers.Interval(rate);
        timer.Source = Timers.TimeSource.RealTime;
        timer.StartTimer();

        // Make sure the dialog is the modal owner, otherwise it will not receive gui callbacks.
        if (GuiManager.Instance != null)
            GuiManager.Instance.SetModalOwner(gameObject);
        else
            Utils.LogError("Exepcted to find a camera with a GUI Manager attached for the dialog controller: " + gameObject.name + " in " + Application.loadedLevelName);
			
        Vector3 lastPos = landscapePos;

        // The start point is landscapePos with y replaced by distance. A Lerp at 0 returns that
        // start, so landscapePos (0,2,0) and distance 30 put the dialog at (0,30,0) before the
        // first Update.
        lastPos.y = distance;
 
        // startScale is read after SetBaseline, so it holds whatever scale SetBaseline leaves.
        if ((gameObject.GetComponent<AutoScalar>() != null)){
            gameObject.GetComponent<AutoScalar>().SetBaseline();
        }
        startScale = gameObject.transform.localScale;
        if (localPos)
            gameObject.transform.localPosition = Vector3.Lerp(lastPos, landscapePos, 0);
        else
            gameObject.transform.position = Vector3.Lerp(lastPos, landscapePos, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (current == state.slideIn)
        {
            // Reaching the end switches to hold, but this frame still applies the animation at the
            // timer's current T. Hold has no branch, so the dialog then stays where it was left.
            if (timer.IsDone)
            {
                current = state.hold;
            }
            if (animationStyle == AnimationEffect.SlideDown)
            {
                Vector3 lastPos = landscapePos;
                lastPos.y = distance;
                if (localPos)
                    gameObject.transform.localPosition = Vector3.Lerp(lastPos, landscapePos, timer.T);
                else
                    gameObject.transform.position = Vector3.Lerp(lastPos, landscapePos, timer.T);

            }
            else
            {
                if (localPos)
                    gameObject.transform.localPosition = landscapePos;
                else
                    gameObject.transform.position = landscapePos;

                if (animationStyle == AnimationEffect.Zoom || animationStyle == AnimationEffect.ZoomFade)
                {
                    gameObject.transform.localScale = Vector3.Lerp(Vector3.zero, startScale, timer.T);
                }

                if (animationStyle == AnimationEffect.Fade || animationStyle == AnimationEffect.ZoomFade)
                {
                    Utils.SetAlphaColor(gameObject, timer.T);
                }
            }
        }

        if (current == state.slideOut) 
        {
            if (timer.IsDone)
            {
                // The callback runs before the object is destroyed and is cleared, so it fires
                // only once.
                if (closedCallback != null)
                {
                    closedCallback();
                    closedCallback = null;
                }

                DestroyObject(gameObject);
            }
            else
            {
                if (animationStyle == AnimationEffect.SlideDown)
                {
                    Vector3 lastPos = landscapePos;
                    lastPos.y = distance;
                    if (localPos)
                        gameObject.transform.localPosition = Vector3.Lerp(landscapePos, lastPos, timer.T);
                    else
                        gameObject.transform.position = Vector3.Lerp(landscapePos, lastPos, timer.T);
                }
                else 
                {
                    if (localPos)
                        gameObject.transform.localPosition = landscapePos;
                    else
                        gameObject.transform.position = landscapePos;

                    if (animationStyle == AnimationEffect.Zoom || animationStyle == AnimationEffect.ZoomFade)
                    {
                        // Closing mirrors opening: scale shrinks from startScale to zero and alpha
                        // falls as 1 - T.
                        gameObject.transform.localScale = Vector3.Lerp(startScale, Vector3.zero, timer.T);
                    }

                    if (animationStyle == AnimationEffect.Fade || animationStyle == AnimationEffect.ZoomFade)
                    {
                        Utils.SetAlphaColor(gameObject, 1.0f - timer.T);
                    }
                }


            }
        }
    }
}
