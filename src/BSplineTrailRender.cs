/*
 * Animates a trail along the interpolated points of a BSpline by drawing only a moving slice of
 * them. SetupMesh must run before the trail is sent, because it caches the knots and sizes the
 * sprite buffer that Update draws into. SendTrail starts a run. Each frame, Update advances the
 * head of the slice and later the tail, then redraws the slice between them.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class BSplineTrailRender : SpriteRender
{
    public float step = 0.05f;
    public float width = 0.2f;
    public float rate = 1f;
    public float length = 1f;

    public bool invert = false;

    BSplineMesh spline;
    MeshRenderer meshRenderer = null;

    public float start = 0f;
    public float end = 0f;

    public bool running = false;

    public Vector3[] knots;

    /// <summary>
    /// Caches the spline's interpolated points as knots and draws the whole line once with no end
    /// cap.
    /// </summary>
    public void SetupMesh(BSpline spline)
    {
        knots = spline.GetInterpArray.Array;

        Setup(knots.Length + 2, false, false);

        Rect rect = new Rect(0, 0, 1, 1);

        ClearSprites();
        DrawLine(ref knots, 0, knots.Length, width, Vector3.back, ref rect, Color.white, EndCap.None);
    }

    Timers.LerpFloat walkTimer = null;

    /// <summary>
    /// Calls made while a run is already in progress are ignored rather than restarting it.
    /// </summary>
    public void SendTrail()
    {
        if (running)
            return;

        start = 0f;
        end = 0f;

        running = true;
    }

    // Use this for initialization
    void Start()
    {
        running = false;

        walkTimer = new Timers.LerpFloat(0f, 1f, rate);
    }

    // Update is called once per frame
    void Update()
    {
        // When idle, the sprites are cleared every frame, so nothing stays visible after a run
        // ends.
        if (!running)
        {
            ClearSprites();
            return;
        }

        float t = rate * Time.deltaTime;

        end += t;

        // The tail only starts moving once the head has run for `length`. With rate 1 and length
        // 1, the head reaches the end after about one second and the tail needs about one more.
        if (end >= length)
        {
            start += t;

            if (start > 1f)
            {
                start = 1f;
                running = false;
            }
        }

        Rect rect = new Rect(0, 0, 1, 1);

        ClearSprites();
        // Fractions map to knot indices. With 20 knots, start 0.25 and end 0.5 draw knots 5 to 10.
        // Clamp01 keeps a head past 1 at the last knot.
        DrawLine(ref knots, (int)( Mathf.Clamp01(start) * knots.Length), (int)(Mathf.Clamp01(end) * knots.Length), width, Vector3.back, ref rect, Color.white, EndCap.Point);
    }
}
