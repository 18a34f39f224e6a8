/*
 * InsertPoints copies the control points and samples the curve at once, and every reader
 * (GetPoint, Length, BuildMesh, GetInterpArray) uses only those samples. NormalizeSpline replaces
 * the samples and the resolution but keeps the control points, so a later InsertPoints samples the
 * curve evenly in u again, at the new count.
 */
using UnityEngine;

//---------------------------------------------------------------------------------
// BSpline
//
// A clamped uniform B-spline of the given degree through its control points,
// sampled at resolution points (GetInterpArray), which GetPoint interpolates
// from 0 to 1. NormalizeSpline resamples it at equal lengths along the curve.
//
//---------------------------------------------------------------------------------

public class BSpline
{
	int degrees;
	int resolution;
	Vector3[] points = new Vector3[0];
	InterpVector3Array samples = new InterpVector3Array();
	
	public BSpline(int degrees, int resolution)
	{
		this.degrees = degrees;
		// At least 2, so the divisor resolution - 1 in Sample is never zero.
		this.resolution = Mathf.Max(2, resolution);
	}
	
	public void InsertPoints(ref Vector3[] points, int count)
	{
		this.points = new Vector3[count];
		System.Array.Copy(points, this.points, count);
		Sample();
	}
	
	void Sample()
	{
		Vector3[] array = new Vector3[resolution];
		// Sample i sits at u = i / (resolution - 1): with 50 samples, u runs 0, 1/49, ... 1, both
		// ends included.
		for (int i = 0; i < resolution; ++i)
			array[i] = Evaluate((float)i / (resolution - 1));
		samples.Array = array;
	}
	
	// De Boor's algorithm; fewer points than degree + 1 lower the degree.
	Vector3 Evaluate(float u)
	{
		int n = points.Length;
		if (n == 0)
			return Vector3.zero;
		int d = Mathf.Min(degrees, n - 1);
		if (d <= 0)
			return points[0];
		
		int spans = n - d;
		// This picks the span holding u, and the Min keeps u = 1 in the last span. With three
		// points and degree 2 there is one span, k is 2, and the result is a quadratic Bezier: at
		// u = 0.5 it gives 0.25 p0 + 0.5 p1 + 0.25 p2.
		int k = Mathf.Min((int)(u * spans), spans - 1) + d;
		Vector3[] dd = new Vector3[d + 1];
		for (int j = 0; j <= d; ++j)
			dd[j] = points[j + k - d];
		for (int r = 1; r <= d; ++r)
		{
			for (int j = d; j >= r; --j)
			{
				int i = j + k - d;
				float left = Knot(i, n, d);
				float right = Knot(i + d - r + 1, n, d);
				// Equal knots would divide by zero, so alpha is 0 then.
				float alpha = (right > left) ? (u - left) / (right - left) : 0.0f;
				dd[j] = dd[j - 1] * (1.0f - alpha) + dd[j] * alpha;
			}
		}
		return dd[d];
	}
	
	// Clamped uniform knots: d + 1 at 0, d + 1 at 1, even between.
	static float Knot(int i, int n, int d)
	{
		// With 5 points and degree 2, i - 2 over 3, clamped, gives the knots 0, 0, 0, 1/3, 2/3, 1,
		// 1, 1.
		return Mathf.Clamp01((float)(i - d) / (n - d));
	}
	
	public void NormalizeSpline(int resolution)
	{
		Vector3[] array = samples.Array;
		float[] distance = new float[array.Length];
		for (int i = 1; i < array.Length; ++i)
			distance[i] = distance[i - 1] + (array[i] - array[i - 1]).magnitude;
		
		resolution = Mathf.Max(2, resolution);
		Vector3[] even = new Vector3[resolution];
		int segment = 0;
		for (int i = 0; i < resolution; ++i)
		{
			float want = distance[array.Length - 1] * i / (resolution - 1);
			// want only grows with i, so segment only moves forward, and it stops at Length - 2 so
			// segment + 1 stays in range.
			while (segment < array.Length - 2 && distance[segment + 1] < want)
				segment++;
			float span = distance[segment + 1] - distance[segment];
			float t = (span > 0.0f) ? (want - distance[segment]) / span : 0.0f;
			even[i] = Vector3.Lerp(array[segment], array[segment + 1], t);
		}
		this.resolution = resolution;
		samples.Array = even;
	}
	
	public InterpVector3Array GetInterpArray
	{
		get { return samples; }
	}
	
	public Vector3 GetPoint(float t)
	{
		return samples.GetValue(t);
	}
	
	public float Length
	{
		get
		{
			Vector3[] array = samples.Array;
			float length = 0.0f;
			for (int i = 1; i < array.Length; ++i)
				length += (array[i] - array[i - 1]).magnitude;
			return length;
		}
	}
	
	public Mesh BuildMesh(float step, float width, Vector3 normal, float start, float end, bool normalizeUV, float uOffset, float vOffset)
	{
		return BSplineMesh.Build(this, step, width, normal, start, end, normalizeUV, uOffset, vOffset);
	}
}
