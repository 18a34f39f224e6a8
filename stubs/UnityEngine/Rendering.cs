// A stand-in for the Unity engine: cameras, renderers, meshes, materials, textures, text and audio.
// They hold data only: nothing is drawn or heard.
using System;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		float m_Aspect = -1f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		internal float fieldOfView = 60f;
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture { get; set; }
		internal float nearClipPlane = 0.3f;
		public float aspect { get { return m_Aspect > 0 ? m_Aspect : PixelWidth / PixelHeight; } set { m_Aspect = value; } }

		float PixelWidth { get { return (targetTexture != null ? targetTexture.width : Screen.width) * rect.width; } }
		float PixelHeight { get { return (targetTexture != null ? targetTexture.height : Screen.height) * rect.height; } }

		/// <summary>The enabled camera tagged MainCamera on an active object.</summary>
		public static Camera mainCamera
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		// The screen point as -1..1 across the camera's view
		Vector2 Ndc(Vector3 p)
		{
			float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
			return new Vector2((p.x - rect.x * w) / PixelWidth * 2f - 1f, (p.y - rect.y * h) / PixelHeight * 2f - 1f);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 n = Ndc(position);
			Quaternion r = transform.rotation;
			if (orthographic)
				return transform.position + r * new Vector3(n.x * orthographicSize * aspect, n.y * orthographicSize, position.z);
			float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * position.z;
			return transform.position + r * new Vector3(n.x * t * aspect, n.y * t, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Quaternion r = transform.rotation;
			if (orthographic)
				return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), r * Vector3.forward);
			Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
			return new Ray(transform.position, p - transform.position);
		}
	}

	public class Renderer : Component
	{
		Material m_Shared, m_Instance;
		public bool enabled { get; set; } = true;
		internal override void Cloned() { m_Instance = null; }
		public Material sharedMaterial { get { return m_Shared; } set { m_Shared = value; m_Instance = null; } }
		/// <summary>The renderer's own copy of its shared material, made on first use (a blank one when there is none).</summary>
		public Material material
		{
			get
			{
				// The copy keeps the source's name unchanged; Unity's instance gets " (Instance)"
				// appended to it.
				if (m_Instance == null) { m_Instance = m_Shared != null ? new Material(m_Shared) : new Material(); m_Shared = m_Instance; }
				return m_Instance;
			}
			set { m_Shared = m_Instance = value; }
		}
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				if (f == null || f.sharedMesh == null || f.sharedMesh.vertices.Length == 0) return new Bounds(transform.position, transform.lossyScale);
				Vector3[] v = f.sharedMesh.vertices;
				Bounds b = new Bounds(transform.TransformPoint(v[0]), Vector3.zero);
				foreach (Vector3 p in v) b.Encapsulate(new Bounds(transform.TransformPoint(p), Vector3.zero));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
		public Mesh mesh { get { if (m_Mesh == null) m_Mesh = new Mesh(); return m_Mesh; } set { m_Mesh = value; } }
	}

	public class Mesh : Object
	{
		public Mesh() { }
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		/// <summary>
		/// Both do nothing here; Unity recomputes the mesh's bounds and normals from its vertices.
		/// </summary>
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}

	public class Material : Object
	{
		public Material() { color = Color.white; }
		internal Material(Material source)
		{
			name = source.name; color = source.color; mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
		}
		public Color color { get; set; }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
		/// <summary>
		/// Only _MainTex is kept and any other property name is ignored, while Unity sets whatever
		/// texture property the shader has.
		/// </summary>
		public void SetTexture(string propertyName, Texture texture) { if (propertyName == "_MainTex") mainTexture = texture; }
	}

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public enum TextureFormat { ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color32[] m_Pixels;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width; m_Height = height;
			m_Pixels = new Color32[width * height];
		}
		public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length)); }
		public void Apply() { }
	}

	public enum RenderTextureFormat { ARGB32 = 0 }

	public class RenderTexture : Texture
	{
		bool m_Created;
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { m_Width = width; m_Height = height; }
		public bool Create() { m_Created = true; return true; }
		public bool IsCreated() { return m_Created; }
		public void Release() { m_Created = false; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public float characterSize { get; set; } = 1f;
	}

	public class Projector : Behaviour
	{
		public float orthographicSize { get; set; } = 2f;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		bool m_Playing;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public int priority { get; set; } = 128;
		/// <summary>
		/// Stays true from Play until Stop, as nothing plays; Unity's turns false once the clip
		/// ends.
		/// </summary>
		public bool isPlaying { get { return m_Playing; } }
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}
}
