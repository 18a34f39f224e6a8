/*
 * Turns an array of control points into a B-spline curve, optionally builds a mesh along it into
 * this object's MeshFilter, and draws the curve as gizmos when selected. Rebuild replaces the
 * BSpline from the inspector fields and clears the rebuild flag; Start and Update call it and then
 * rebuild the mesh. The InterpArray class maps a 0..1 parameter onto a window of array slots. The
 * typed Interp*Array classes share that mapping, blending neighbouring Vector3, Color, Quaternion
 * or float entries, and each returns the array's last entry past the end.
 */
using UnityEngine;

public class BSplineObject : MonoBehaviour
{
    public float steps = 0.1f;
    public float width = 1;
    public float meshStart;
    public float meshEnd = 1;
    public float meshUOffset;
    public bool normalizeMeshUV = true;
    public Vector3[] controlPoints;
    public int degrees = 3;
    public int resolution = 100;
    public int normalizeResolution = 100;
    public bool rebuild = true;
    public bool buildMesh = true;

    /// <summary>
    /// Copied from BSpline.Length by Rebuild, and again in Update after a rebuild, so it describes
    /// the most recently built curve.
    /// </summary>
    public float length;

    /// <summary>
    /// Null until the first Rebuild, which is why GetInterpArray and GetPoint return null or
    /// Vector3.zero before Start has run.
    /// </summary>
    BSpline spline;

    void Start()
    {
        Rebuild();
        if (buildMesh)
        {
            MeshFilter mf = (MeshFilter)GetComponent(typeof(MeshFilter));
            if (mf)
            {
                // The first mesh always spans 0..1 with normalized UV and zero offsets; meshStart,
                // meshEnd, normalizeMeshUV and meshUOffset take effect only on rebuilds from
                // Update.
                mf.sharedMesh = spline.BuildMesh(steps, width, Vector3.forward, 0.0f, 1.0f, true, 0.0f, 0.0f);
                mf.sharedMesh.RecalculateBounds();
            }
        }
    }

    public InterpVector3Array GetInterpArray
    {
        get
        {
            if (spline != null)
            {
                return spline.GetInterpArray;
            }
            return null;
        }
    }

    public BSpline GetSpline()
    {
        return spline;
    }

    public Vector3 GetPoint(float t)
    {
        if (spline == null)
            return Vector3.zero;
        return spline.GetPoint(t);
    }

    void Update()
    {
        // Rebuild sets rebuild back to false, so setting the flag once causes a single rebuild and
        // mesh rebuild on the next frame.
        if (rebuild)
        {
            Rebuild();
            length = spline.Length;

            if (buildMesh)
            {
                MeshFilter mf = (MeshFilter)GetComponent(typeof(MeshFilter));
                if (mf)
                {
                    // Unlike Start, this passes the inspector mesh range and UV settings, and it
                    // does not recalculate the mesh bounds.
                    mf.sharedMesh = spline.BuildMesh(steps, width, Vector3.forward, meshStart, meshEnd, normalizeMeshUV, meshUOffset, 0.0f);
                }
            }
        }
    }

    public void BuildSpline(Vector3[] points)
    {
        // The caller's array reference is stored, not copied, so later edits to that array show up
        // only after another Rebuild.
        controlPoints = points;
        Rebuild();
    }

    /// <summary>
    /// Throws if controlPoints is null. Each call discards the previous spline, so any interp array
    /// or spline fetched earlier keeps describing the old curve; length is measured anew.
    /// </summary>
    public void Rebuild()
    {
        spline = new BSpline(degrees, resolution);
        // Passed by ref, so InsertPoints is able to replace the controlPoints array itself.
        spline.InsertPoints(ref controlPoints, controlPoints.Length);

        // Equal resolutions skip the extra NormalizeSpline pass.
        if (resolution != normalizeResolution)
        {
            spline.NormalizeSpline(normalizeResolution);
        }
        length = spline.Length;
        rebuild = false;
    }

    void OnDrawGizmosSelected()
    {
        if (controlPoints == null || controlPoints.Length < 3)
        {
            return;
        }

        // A rebuild asked for from outside still waits for Update, which also rebuilds the mesh.
        bool pending = rebuild;
        Rebuild();
        rebuild = pending;

        if (spline == null)
        {
            return;
        }

        // Draws the control polygon, one line between each pair of consecutive control points.
        for (int i = 0; i < controlPoints.Length - 1; i++)
        {
            Gizmos.DrawLine(controlPoints[i], controlPoints[i + 1]);
        }

        // The clamp is written back into the field, and the 0.0001 floor keeps the sampling loop
        // below about 10001 steps.
        steps = Mathf.Clamp(steps, 0.0001f, 1);

        float tempSteps = steps;
        Vector3 v = spline.GetPoint(0);
        // Example with steps 0.25: the segments end at t 0.25, 0.5, 0.75, 1.0, then at 1.25, after
        // which the loop breaks, so the last segment is sampled past the end of the curve.
        while (true)
        {
            Vector3 v2 = spline.GetPoint(tempSteps);
            Gizmos.DrawLine(v, v2);
            Gizmos.DrawSphere(v, 0.3f);
            v = v2;
            if (tempSteps > 1.0f)
                break;
            tempSteps += steps;
        }

        // Marks the exact end point, since the loop's samples step past t = 1 rather than landing
        // on it.
        v = spline.GetPoint(1.0f);
        Gizmos.DrawSphere(v, 0.3f);

        for (int i = 0; i < controlPoints.Length; i++)
        {
            Gizmos.DrawWireSphere(controlPoints[i], 0.5f);
        }
    }
}

/// <summary>
/// Maps a parameter t in 0..1 onto the slots from start to start + length - 1, spaced evenly by
/// step, returning the lower slot index and the fraction toward the next slot.
/// </summary>
public class InterpArray
{
    int start;                  //where we start interpolating at
    int length;
    int arraySize = 1;
    float step = 1.0f;
	
	public InterpArray()
	{}

    public bool Interpolate(float t, out int index, out float newT)
    {
        t = Mathf.Clamp01(t);
        // Example, array size 5, full window: step is 0.25, so t = 0.6 gives index 2 and newT (0.6
        // - 0.5) / 0.25 = 0.4.
        index = (int)(t / step);
        newT = Mathf.Clamp01((t - (index * step)) / step);
        index += start;
        // At t = 1 over a full 5-slot array, index becomes 4 and 4 < 4 is false, which tells
        // callers to use the last element instead of reading index + 1.
        return (index < arraySize - 1);
    }

    void UpdateStep()
    {
        // With a window of length n slots there are n - 1 gaps, so t = 1 lands on the window's
        // last slot.
        step = 1.0f / (length - 1);
    }

    public void SetArraySize(int newSize)
    {
        arraySize = newSize;
        // Resets the window to the whole array; any earlier start stays as it was, while length
        // and step are replaced.
        step = 1.0f / (newSize - 1);
        length = arraySize;  //so that if use doesn't want it to mess with ends and wants just to use entire array, won't interpolate at last element of array and crash.
    }

    public int InterpolateStart
    {
        get
        {
            return start;
        }
        set
        {
            // Keeps start on a real slot, for example value 9 on a 5-slot array becomes 4.
            start = Mathf.Clamp(value, 0, arraySize - 1);
        }
    }

    public int InterpolateEnd
    {
        get
        {
            return start + length;
        }
        set
        {
            Utils.Assert((value < arraySize), "New length will exceed array size");
            // The end is stored as a length relative to the current start, so set InterpolateStart
            // before InterpolateEnd.
            length = value - start;
            UpdateStep();
        }
    }

    public int InterpolateLength
    {
        get
        {
            return length;
        }
        set
        {
            // The new window must end within the array.
            Utils.Assert((start + value <= arraySize), "new length will exceed array boundaries");
            length = value;
            UpdateStep();
        }
    }
}



/// <summary>
/// Linearly blends consecutive Vector3 entries through an InterpArray that is sized to the array.
/// </summary>
public class InterpVector3Array : Timers.Interval
{
    Vector3[] array;
    InterpArray interp = new InterpArray();

	/// <summary>
	/// This constructor leaves the array null, so Array must be assigned before GetValue or Index
	/// is called.
	/// </summary>
	public InterpVector3Array()
	{}

    public InterpVector3Array(Vector3[] a)
    {
        array = a;
        interp.SetArraySize(array.Length);
    }

    public InterpVector3Array(Vector3[] a, float interval)
        : base(interval)
    {
        array = a;
        interp.SetArraySize(array.Length);
    }

    public Vector3 GetValue(float t)
    {
        int index = 0;
        float newT = 0;

        if (interp.Interpolate(t, out index, out newT))
        {
            // The Interpolate result guarantees index + 1 is still inside the array.
            return Vector3.Lerp(array[index], array[index + 1], newT);
        }
        else
        {
            return array[array.Length - 1];
        }
    }

    public int Index(float t)
    {
        int index = 0;
        float newT = 0;

        if (interp.Interpolate(t, out index, out newT))
        {
            return index;
        }

        // At the end position this is the last element's index.
        return index;
    }

    public Vector3[] Array
    {
        get { return array; }
        set
        {
            array = value;
            // Assigning a new array resizes the interpolation and resets its window to the full
            // length.
            interp.SetArraySize(array.Length);
        }
    }
}




/// <summary>
/// Same mapping as InterpVector3Array, but blends Color values with Color.Lerp.
/// </summary>
public class InterpColorArray : Timers.Interval
{
    Color[] array;
    InterpArray interp = new InterpArray();

	public InterpColorArray()
	{}

    public InterpColorArray(Color[] a)
    {
        array = a;
        interp.SetArraySize(array.Length);
    }

    public InterpColorArray(Color[] a, float interval)
        : base(interval)
    {
        array = a;
        interp.SetArraySize(array.Length);
    }

    public Color GetValue(float t)
    {
        int index = 0;
        float newT = 0;

        if (interp.Interpolate(t, out index, out newT))
        {
            return Color.Lerp(array[index], array[index + 1], newT);
        }
        else
        {
            return array[array.Length - 1];
        }
    }

    public Color[] Array
    {
        get { return array; }
        set
        {
            array = value;
            interp.SetArraySize(array.Length);
        }
    }
}

/// <summary>
/// Same mapping, but blends rotations with Quaternion.Slerp, so motion between keys follows the
/// shortest arc rather than a straight line.
/// </summary>
public class InterpQuaternionArray : Timers.Interval
{
    Quaternion[] array;
    InterpArray interp = new InterpArray();

	public InterpQuaternionArray()
	{}

    public InterpQuaternionArray(Quaternion[] a)
    {
        array = a;
        interp.SetArraySize(array.Length);
    }

    public InterpQuaternionArray(Quaternion[] a, float interval)
        : base(interval)
    {
        array = a;
        interp.SetArraySize(array.Length);
    }

    public Quaternion GetValue(float t)
    {
        int index = 0;
        float newT = 0;

        if (interp.Interpolate(t, out index, out newT))
        {
            return Quaternion.Slerp(array[index], array[index + 1], newT);
        }
        else
        {
            return array[array.Length - 1];
        }
    }

    public Quaternion[] Array
    {
        get { return array; }
        set
        {
            array = value;
            interp.SetArraySize(array.Length);
        }
    }
}

/// <summary>
/// Same mapping for plain floats, blended with Mathf.Lerp.
/// </summary>
public class InterpFloatArray : Timers.Interval
{
    float[] array;
    InterpArray interp = new InterpArray();

	public InterpFloatArray()
	{}

    public InterpFloatArray(float[] a)
    {
        array = a;
        interp.SetArraySize(array.Length);
    }

    public InterpFloatArray(float[] a, float interval)
        : base(interval)
    {
        array = a;
        interp.SetArraySize(array.Length);
    }

    public float GetValue(float t)
    {
        int index = 0;
        float newT = 0;

        if (interp.Interpolate(t, out index, out newT))
        {
            return Mathf.Lerp(array[index], array[index + 1], newT);
        }
        else
        {
            return array[array.Length - 1];
        }
    }

    public float[] Array
    {
        get { return array; }
        set
        {
            array = value;
            interp.SetArraySize(array.Length);
        }
    }
}
