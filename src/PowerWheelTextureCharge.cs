using UnityEngine;

// class to handle charging the power wheel glow
public class PowerWheelTextureCharge : MonoBehaviour
{
	public bool animateCharge = false;
	public bool IsAnimating = false;
	
	public Texture2D sourceTexture;
	
	public float animateRate = 0.5f;
	public float meshRadiusMax = 1.0f;
	public float uvRadiusMax = 1.0f;
	public float uvRadiusMin = 0.0f;
	public int meshMinSegments = 8;
	public int meshMaxSegments = 16;
	
	// discrete objects coordinate this state
	public GameObject lightningObject;
	public GameObject fireObject;
	public GameObject percentObject;
	public GameObject bombObject;
	public GameObject hourglassObject;
	
	public CCText percentText;
	
	private float currentPercent;
	private float textureDif;
	private float lastPercent;
	
	private Color32[] originalBits;
	private Color32[] writeBits;
	
	private Texture2D texture;
	
	private Mesh mesh;
	private Vector3[] vertices;
	private Vector2[] uv;
	private int[] triangles;
	
	private Timers.RealDelta realTime = new Timers.RealDelta();
	
	// used to seperate our texture and data sizes
	void RebuildMesh(int segments, float radius, float uvRadius)
	{
		float step = (Mathf.PI * 2.0f) / segments;
		
		// create arrays to build the mesh with
		vertices = new Vector3[segments + 2];
		uv = new Vector2[segments + 2];
		// Sized larger than needed; only segments times 3 entries are filled, and the rest stay 0,
		// giving degenerate triangles at vertex 0.
		triangles = new int[(segments + 2) * 3];
		
		// center point
		vertices[0] = Vector3.zero;
		
		// and the center into the texture
		uv[0].x = 0.5f; uv[0].y = 0.5f;
		
		// build the triangles
		int index = 1;
		float curr = 0;
		// Runs segments plus 1 times, so the last rim vertex repeats the first angle; for 8
		// segments that means 9 rim vertices and 10 in total.
		for (int seg = 0; seg <= segments; seg++)
		{
			vertices[index].x = Mathf.Sin(curr) * radius;
			vertices[index].y = Mathf.Cos(curr) * radius;
			vertices[index].z = 0.0f;
			
			uv[index].x = (0.5f + Mathf.Sin(curr) * 0.5f * uvRadius);
			uv[index].y = (0.5f + Mathf.Cos(curr) * 0.5f * uvRadius);
			
            index++;
            curr += step;
        }
		
		int itr = 0;
        for (int i = 1; i <= segments; i++)
        {
            triangles[itr + 0] = 0;
            triangles[itr + 1] = i + 0;
            triangles[itr + 2] = i + 1;
			
            if (i == segments)
                triangles[itr + 2] = 1;
			
            itr += 3;
        }
		
		// create our mesh
		mesh.triangles = null;
		mesh.vertices = null;
		mesh.uv = null;
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
	}
	
	void AnimatePercent(bool forceRebuild)
	{
		float newPercent = LevelState.Instance.PowerWheelPercentage;
		
		if (animateCharge && !forceRebuild)
		{
			// how long until we reach our target?
			bool invert = currentPercent < newPercent;
			// Moves by the full gap captured in textureDif over about 1/animateRate seconds, then
			// snaps once it passes the target in either direction.
			currentPercent += textureDif * realTime.Delta * animateRate;
			if (invert && currentPercent > newPercent || !invert && currentPercent < newPercent)
			{
				IsAnimating = false;
				currentPercent = newPercent;
			}
		}
		else
		{
			currentPercent = newPercent;				
		}
	}
	
	// animate rebuild our texture
	void RebuildTexture(bool forceRebuild)
	{
		float newPercent = LevelState.Instance.PowerWheelPercentage;
		
		if (animateCharge && !forceRebuild)
		{
			// how long until we reach our target?
			bool invert = currentPercent < newPercent;
			currentPercent += textureDif * realTime.Delta * animateRate;
			if (invert && currentPercent > newPercent || !invert && currentPercent < newPercent)
			{
				IsAnimating = false;
				currentPercent = newPercent;
			}
		}
		else
		{
			currentPercent = newPercent;				
		}
				
		// figure out how many pixels we changed
		float pixelRange = texture.width / 2.0f * currentPercent;
		pixelRange *= pixelRange;
		
		int height = texture.height;
		int width = texture.width;		
		Vector2 center = new Vector2(width / 2.0f, height / 2.0f);
		Vector2 calcPos = new Vector2(0, 0);
		int index = 0;
		
		calcPos -= center;
		
		// update only the pixels that affect us
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				calcPos.x = x;
				calcPos.y = y;
				calcPos -= center;
				
				// toggle it on
				if (calcPos.sqrMagnitude < pixelRange)
				{
					writeBits[index] = originalBits[index];
				}
				// toggle it off
				else
				{
					writeBits[index].a = 0;
					writeBits[index].r = 255;
					writeBits[index].g = 0;
					writeBits[index].b = 0;
				}
				
				index++;
			}
		}
		
		texture.SetPixels32(writeBits);
		texture.Apply();
	}

	void SetObjectActive(GameObject obj, BallRenderer.BallType bt, BallRenderer.BallType target)
	{
		if (obj == null)
			return;
		else if (bt != target)
		{
			obj.GetComponent<AnimateZoomFade>().AnimateOut(false, true, true);
		}
		else
		{
			Utils.SetObjectActive(obj, true, true);
            obj.GetComponent<AnimateZoomFade>().AnimateIn(false, false, true);
		}
	}

	// Use this for initialization
	void Start ()
	{
		BallRenderer.BallType powerType = BallRenderer.Instance.GetPowerupType();
		
		SetObjectActive(bombObject, powerType, BallRenderer.BallType.Bomb);
		SetObjectActive(fireObject, powerType, BallRenderer.BallType.Fire);
		SetObjectActive(hourglassObject, powerType, BallRenderer.BallType.Hourglass);
		SetObjectActive(lightningObject, powerType, BallRenderer.BallType.Lightning);

		// create our display dynamics
		mesh = new Mesh();
		GetComponent<MeshFilter>().mesh = mesh;
        
		// draw me for the first time
        RebuildMesh(8, 0.0f, 0.0f);
	}	
	
	string parsePercent(ref string key)
	{
		if (key == "%percent%")
		{
			// Shown out of a fixed 8, not maxPowerWheelCharges: 4 charges shows 50.
			int percent = (int)(LevelState.Instance.PowerWheelCharges / 8.0f * 100.0f);
			percent = Mathf.Clamp(percent, 0, 100);
			return percent.ToString();
		}
		return null;
	}
	
	void Update ()
	{
		// keep track of the time from frame to frame
		// without the realtime clock, my time numbers will not be accurate
		float delta = realTime.Delta;
		
		float val = LevelState.Instance.PowerWheelPercentage;
		
		BallRenderer.BallType powerType = BallRenderer.Instance.GetPowerupType();
		SetObjectActive(bombObject, powerType, BallRenderer.BallType.Bomb);
		SetObjectActive(fireObject, powerType, BallRenderer.BallType.Fire);
		SetObjectActive(hourglassObject, powerType, BallRenderer.BallType.Hourglass);
		SetObjectActive(lightningObject, powerType, BallRenderer.BallType.Lightning);
		
		Utils.SetObjectActive(percentObject, powerType == BallRenderer.BallType.None
			&& LevelState.Instance.IsPowerWheelCharged, true);

		percentText.Text = Localize.GetCustomFormattedString("percent", null, parsePercent);
		
		// should we bother to update the mesh?
		if (val != currentPercent)
		{
			if (lastPercent != val)
				IsAnimating = false;
			if (!IsAnimating)
			{
				textureDif = val - currentPercent;
				IsAnimating = true;
			}
			
			// grow the charge mesh toward the new percentage
			AnimatePercent(false);
            
			RebuildMesh(
							(int)Mathf.Lerp(meshMinSegments, meshMaxSegments, currentPercent),
							Mathf.Lerp(0.0f, meshRadiusMax, currentPercent),
							Mathf.Lerp(uvRadiusMin, uvRadiusMax, currentPercent)
						);
		}		
		
		lastPercent = val;
	}
}
