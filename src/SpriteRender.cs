using UnityEngine;

//---------------------------------------------------------------------------------
// SpriteRender
//
// Batches quads (sprites) into the mesh of this object's MeshFilter: Setup sizes
// it, the Add and Draw calls fill vertices, uvs, colours and triangles from a uv
// rect, and the mesh takes the frame's sprites in LateUpdate. A sprite past
// maxSprites is refused.
//
//---------------------------------------------------------------------------------

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class SpriteRender : MonoBehaviour
{
	public enum EndCap
	{
		None,
		Point
	}
	
	public Rect fullUV = new Rect(0, 0, 1, 1);
	
	Mesh mesh;
	int maxSprites = 0;
	int spriteCount = 0;
	bool recalculateNormals = false;
	Vector3[] vertices = new Vector3[0];
	Vector2[] uvs = new Vector2[0];
	Color[] colors = new Color[0];
	
	// Room for maxSprites quads; keepSprites carries over those already added.
	protected void Setup(int maxSprites, bool recalculateNormals, bool keepSprites)
	{
		this.maxSprites = maxSprites;
		this.recalculateNormals = recalculateNormals;
		if (!keepSprites)
			spriteCount = 0;
		spriteCount = Mathf.Min(spriteCount, maxSprites);
		System.Array.Resize(ref vertices, maxSprites * 4);
		System.Array.Resize(ref uvs, maxSprites * 4);
		System.Array.Resize(ref colors, maxSprites * 4);
		
		MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter;
		mesh = new Mesh();
		if (filter)
			filter.mesh = mesh;
	}
	
	public void ClearSprites()
	{
		spriteCount = 0;
	}
	
	// The four corners in order around the quad, with the uv rect's corners.
	bool AddQuad(Vector3 a, Vector3 b, Vector3 c, Vector3 d, ref Rect uv, Color color)
	{
		if (spriteCount >= maxSprites)
			return false;
		int v = spriteCount * 4;
		vertices[v] = a;
		vertices[v + 1] = b;
		vertices[v + 2] = c;
		vertices[v + 3] = d;
		uvs[v] = new Vector2(uv.xMin, uv.yMin);
		uvs[v + 1] = new Vector2(uv.xMax, uv.yMin);
		uvs[v + 2] = new Vector2(uv.xMax, uv.yMax);
		uvs[v + 3] = new Vector2(uv.xMin, uv.yMax);
		colors[v] = colors[v + 1] = colors[v + 2] = colors[v + 3] = color;
		spriteCount++;
		return true;
	}
	
	protected bool AddSprite(float x1, float y1, float x2, float y2, float z, ref Rect uv)
	{
		return AddQuad(new Vector3(x1, y1, z), new Vector3(x2, y1, z), new Vector3(x2, y2, z), new Vector3(x1, y2, z), ref uv, Color.white);
	}
	
	// A square of half-size radius about (x, y), turned by rotation radians.
	protected bool AddSpriteRotated(float x, float y, float z, float radius, float rotation, ref Rect uv)
	{
		float c = Mathf.Cos(rotation) * radius;
		float s = Mathf.Sin(rotation) * radius;
		return AddQuad(new Vector3(x - c + s, y - s - c, z), new Vector3(x + c + s, y + s - c, z),
			new Vector3(x + c - s, y + s + c, z), new Vector3(x - c - s, y - s + c, z), ref uv, Color.white);
	}
	
	// One quad a segment along points[start] to points[end - 1], width wide across normal. A Point
	// end cap narrows the last segment to nothing.
	protected void DrawLine(ref Vector3[] points, int start, int end, float width, Vector3 normal, ref Rect uv, Color color, EndCap cap)
	{
		end = Mathf.Min(end, points.Length);
		for (int i = start; i < end - 1; ++i)
		{
			Vector3 side = Vector3.Cross(points[i + 1] - points[i], normal);
			side.Normalize();
			Vector3 endSide = (cap == EndCap.Point && i == end - 2) ? Vector3.zero : side * (width * 0.5f);
			side *= width * 0.5f;
			Rect segmentUV = new Rect(uv.x + uv.width * (i - start) / (end - start), uv.y, uv.width / (end - start), uv.height);
			AddQuad(points[i] - side, points[i + 1] - endSide, points[i + 1] + endSide, points[i] + side, ref segmentUV, color);
		}
	}
	
	protected void DrawLineSegment(Vector3 p1, Vector3 p2, float width, ref Rect uv, Color color)
	{
		Vector3 side = Vector3.Cross(p2 - p1, Vector3.back);
		side.Normalize();
		side *= width * 0.5f;
		AddQuad(p1 - side, p2 - side, p2 + side, p1 + side, ref uv, color);
	}
	
	// The cell of frame in uv cut into columns by rows, counted from the top left along each row.
	protected Rect AnimatedAtlas(int frame, ref Rect uv, int columns, int rows)
	{
		frame = Mathf.Abs(frame) % (columns * rows);
		float w = uv.width / columns;
		float h = uv.height / rows;
		return new Rect(uv.x + (frame % columns) * w, uv.y + uv.height - (frame / columns + 1) * h, w, h);
	}
	
	void LateUpdate()
	{
		if (mesh == null)
			return;
		int count = spriteCount * 4;
		Vector3[] v = new Vector3[count];
		Vector2[] u = new Vector2[count];
		Color[] c = new Color[count];
		System.Array.Copy(vertices, v, count);
		System.Array.Copy(uvs, u, count);
		System.Array.Copy(colors, c, count);
		int[] triangles = new int[spriteCount * 6];
		for (int i = 0; i < spriteCount; ++i)
		{
			triangles[i * 6] = i * 4;
			triangles[i * 6 + 1] = i * 4 + 2;
			triangles[i * 6 + 2] = i * 4 + 1;
			triangles[i * 6 + 3] = i * 4;
			triangles[i * 6 + 4] = i * 4 + 3;
			triangles[i * 6 + 5] = i * 4 + 2;
		}
		mesh.triangles = new int[0];
		mesh.vertices = v;
		mesh.uv = u;
		mesh.colors = c;
		mesh.triangles = triangles;
		mesh.RecalculateBounds();
		if (recalculateNormals)
			mesh.RecalculateNormals();
	}
}
