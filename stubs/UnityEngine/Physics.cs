// A stand-in for the Unity engine: ray casts against each active collider's box; bodies hold data,
// nothing is simulated (the host delivers the collision messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		/// <summary>The world box of the collider: the unit cube of its transform.</summary>
		public Bounds bounds
		{
			get
			{
				// Every collider, mesh colliders included, is its transform's unit cube here, so
				// bounds and ray hits ignore the shape Unity would use.
				Bounds b = new Bounds(transform.TransformPoint(new Vector3(-0.5f, -0.5f, -0.5f)), Vector3.zero);
				for (int i = 1; i < 8; i++)
					b.Encapsulate(new Bounds(transform.TransformPoint(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f)), Vector3.zero));
				return b;
			}
		}

		// Slab test in the collider's local space, where its box is the unit cube.
		internal bool Hit(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformDirection(ray.direction);
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f) { if (os[i] < -0.5f || os[i] > 0.5f) return false; continue; }
				float a = (-0.5f - os[i]) / ds[i], b = (0.5f - os[i]) / ds[i];
				tMin = Math.Max(tMin, Math.Min(a, b));
				tMax = Math.Min(tMax, Math.Max(a, b));
			}
			if (tMax < tMin || tMax < 0) return false;
			float t = tMin >= 0 ? tMin : tMax;
			Vector3 local = o + d * t;
			hit.m_Collider = this;
			hit.m_Point = transform.TransformPoint(local);
			hit.m_Distance = (hit.m_Point - ray.origin).magnitude;
			// Taken from the box's local x and y even for non-mesh colliders; Unity gives texture
			// coordinates only for MeshCollider hits.
			hit.m_Uv = new Vector2(Mathf.Clamp01(local.x + 0.5f), Mathf.Clamp01(local.y + 0.5f));
			return true;
		}
	}

	public class MeshCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
	}

	public class Collision
	{
		GameObject m_Other;
		internal Collision(GameObject other) { m_Other = other; }
		public GameObject gameObject { get { return m_Other; } }
		public Rigidbody rigidbody { get { return m_Other.rigidbody; } }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		public static RaycastHit[] RaycastAll(Ray ray) { return Cast(ray, float.PositiveInfinity, -1).ToArray(); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, -1); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			List<RaycastHit> hits = Cast(new Ray(origin, direction), distance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		// Every hit within distance, nearest first
		static List<RaycastHit> Cast(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				RaycastHit hit;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Hit(ray, out hit) && hit.distance <= distance) hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}
	}
}
