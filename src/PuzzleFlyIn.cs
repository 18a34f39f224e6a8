/*
 * Flies a puzzle piece from the build-effect location into its place along a B-spline, scaling it
 * up as it goes. SetupAnimation runs in Start and again at each BeginPuzzleAnimation. It recentres
 * the mesh on its bounding box, moves the object so the piece stays where it was, records the base
 * scale and sets destination to that centre at z -5. BeginPuzzleAnimation then builds the spline
 * and starts a ramped timer. Update moves and scales the piece along the spline each frame, and
 * snaps it to destination and base scale when the timer ends.
 */
using UnityEngine;

public class PuzzleFlyIn : BSplineObject
{
    public int index;
    public Vector3 destination;

    Timers.Interval animateTime;
    InterpVector3Array interpScale;
    Vector3 baseScale;
    public float interval = 2f;

    public void BeginPuzzleAnimation()
    {
        SetupAnimation();

        Vector3 start = EffectRenderer.Instance.BuildEffectLocation;
        Vector3 middle = Vector3.Lerp(start, destination, 0.5f);
        // The cross product is perpendicular to the path and to z, so a random -0.25 to 0.25 of it
        // bows the middle point to either side.
        Vector3 dir = Vector3.Cross(start - destination, Vector3.back);
        middle += dir * Random.Range(-0.25f, 0.25f);

        Vector3[] splinePoints = new Vector3[4];
        splinePoints[0] = start;
        splinePoints[1] = middle;
        splinePoints[2] = destination;

        // The spline's ends sit at z -12 and its middle at -20, while Update finally snaps the
        // piece to destination at z -5.
        splinePoints[0].z = -12;
        splinePoints[1].z = -20f;
        splinePoints[2].z = -12;
        splinePoints[3] = splinePoints[2];

        this.BuildSpline(splinePoints);

        gameObject.active = true;
        animateTime = new Timers.Interval(interval);
        animateTime.SetInterpolationStyle(Timers.InterpolationStyle.RampUp);
        animateTime.StartTimer();

        // The piece starts at the build location until the first Update moves it onto the spline.
        this.transform.position = EffectRenderer.Instance.BuildEffectLocation;
    }

    private void SetupAnimation()
    {
        Mesh mesh = GetComponent<MeshFilter>().mesh;

        // record
        baseScale = gameObject.transform.localScale;

        // Set the Scale
        Vector3[] scales = new Vector3[15];
        // Scale keys start at zero, hold 1.1 times the base scale through the middle keys and end
        // at exactly the base; Update reads them with the timer's T.
        scales[0] = Vector3.zero;

        const float startScale = 1.1f;
        scales[1] = Vector3.one * startScale;
        scales[2] = Vector3.one * startScale;
        scales[3] = Vector3.one * startScale;
        scales[4] = Vector3.one * startScale;
        scales[5] = Vector3.one * startScale;
        scales[6] = Vector3.one * startScale;
        scales[7] = Vector3.one * startScale;
        scales[8] = Vector3.one * startScale;
        scales[9] = Vector3.one * startScale;
        scales[10] = Vector3.one * startScale;
        scales[11] = Vector3.one * startScale;
        scales[12] = Vector3.one * startScale;
        scales[13] = Vector3.one * startScale;
        scales[14] = Vector3.one;
        for (int i = 0; i < scales.Length; i++)
        {
            scales[i].x *= baseScale.x;
            scales[i].y *= baseScale.y;
            scales[i].z *= baseScale.z;
        }

        interpScale = new InterpVector3Array(scales); 


        // find the extents
        Vector3[] verts = mesh.vertices;

        // Min starts at MaxValue and max at MinValue, so the first vertex sets both.
        float x1 = float.MaxValue;
        float y1 = float.MaxValue;
        float z1 = float.MaxValue;
        float x2 = float.MinValue;
        float y2 = float.MinValue;
        float z2 = float.MinValue;

        for (int i = 0; i < verts.Length; i++)
        {
            x1 = Mathf.Min(verts[i].x, x1);
            y1 = Mathf.Min(verts[i].y, y1);
            z1 = Mathf.Min(verts[i].z, z1);
            x2 = Mathf.Max(verts[i].x, x2);
            y2 = Mathf.Max(verts[i].y, y2);
            z2 = Mathf.Max(verts[i].z, z2);
        }

        // These are half-extents. Subtracting the minimum and then the half-extent moves the box
        // centre to the local origin; for example, x from 2 to 6 gives a half-width of 2, so 2
        // becomes -2 and 6 becomes 2.
        float width = (x2 - x1) / 2f;
        float height = (y2 - y1) / 2f;
        float depth = (z2 - z1) / 2f;

        for (int i = 0; i < verts.Length; i++)
        {
            verts[i].x -= x1;
            verts[i].y -= y1;
            verts[i].z -= z1;
            verts[i].x -= width;
            verts[i].y -= height;
            verts[i].z -= depth;
        }

        // update the global point
        Vector3 offset = new Vector3(x1 + width, height + y1, depth + z1);
        // The old box centre, turned into world space, becomes the new position, so the recentred
        // mesh renders where it did before.
        offset = this.transform.TransformPoint(offset); 

        gameObject.transform.position = offset;

        mesh.vertices = verts;
        mesh.triangles = mesh.triangles;

        // Hidden unless the piece is already done; BeginPuzzleAnimation turns it on afterwards
        // either way.
        gameObject.active = GameDB.Instance.IsPuzzlePieceDone(index);

        destination = this.transform.position;
        destination.z = -5f;
    }

    void Start()
    {
        SetupAnimation();
    }

    void Update()
    {
        // animateTime is null before BeginPuzzleAnimation and after a fly-in ends, so the piece
        // stays still then.
        if (animateTime == null)
            return;

        if (animateTime.IsDone)
        {
            gameObject.transform.position = destination;
            gameObject.transform.localScale = baseScale;

            animateTime = null;
            return;
        }

        Vector3 point = GetPoint(animateTime.T);
        gameObject.transform.position = point;
        gameObject.transform.localScale = interpScale.GetValue(animateTime.T);
    }
}
