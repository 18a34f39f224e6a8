using UnityEngine;

//---------------------------------------------------------------------------------
// BSplineMesh
//
// A strip of quads width wide along a spline from t = start to end, one quad per
// step of t, facing along normal. U runs along the strip: 0 to 1 when normalized,
// else in units of length; V runs across it.
//
//---------------------------------------------------------------------------------

public class BSplineMesh
{
	public static Mesh Build(BSpline spline, float step, float width, Vector3 normal, float start, float end, bool normalizeUV, float uOffset, float vOffset)
	{
		int count = Mathf.Max(2, (int)((end - start) / Mathf.Max(step, 0.001f)) + 1);
		Vector3[] vertices = new Vector3[count * 2];
		Vector2[] uv = new Vector2[count * 2];
		int[] triangles = new int[(count - 1) * 6];
		float along = 0.0f;
		Vector3 last = spline.GetPoint(start);
		for (int i = 0; i < count; ++i)
		{
			float t = Mathf.Lerp(start, end, (float)i / (count - 1));
			Vector3 p = spline.GetPoint(t);
			Vector3 ahead = spline.GetPoint(Mathf.Min(t + 0.01f, 1.0f)) - spline.GetPoint(Mathf.Max(t - 0.01f, 0.0f));
			Vector3 side = Vector3.Cross(ahead, normal);
			side.Normalize();
			side *= width * 0.5f;
			along += (p - last).magnitude;
			last = p;
			
			float u = (normalizeUV ? (float)i / (count - 1) : along) + uOffset;
			vertices[i * 2] = p - side;
			vertices[i * 2 + 1] = p + side;
			uv[i * 2] = new Vector2(u, vOffset);
			uv[i * 2 + 1] = new Vector2(u, 1.0f + vOffset);
			if (i == count - 1)
				continue;
			int v = i * 2;
			triangles[i * 6] = v;
			triangles[i * 6 + 1] = v + 1;
			triangles[i * 6 + 2] = v + 2;
			triangles[i * 6 + 3] = v + 1;
			triangles[i * 6 + 4] = v + 3;
			triangles[i * 6 + 5] = v + 2;
		}
		
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		return mesh;
	}
}
