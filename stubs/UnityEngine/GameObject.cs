// A stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		internal bool m_Prefab;
		internal bool m_KeepOnLoad;
		Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Scene.s_Objects.Add(this);
		}

		int m_Layer;
		/// <summary>A layer index, 0 to 31; another value is refused with an error, as Unity does.</summary>
		public int layer
		{
			get { return m_Layer; }
			set { if (value < 0 || value > 31) Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); else m_Layer = value; }
		}
		/// <summary>
		/// Accepts any string, unlike Unity, which refuses a tag that is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool CompareTag(string tag) { return this.tag == tag; }
		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>In the scene (not a prefab asset, nor under one) and not destroyed.</summary>
		internal bool InScene
		{
			get
			{
				if (m_Destroyed) return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (t.m_GameObject.m_Prefab) return false;
				return true;
			}
		}

		public bool active
		{
			get { return m_Active; }
			set
			{
				if (m_Active == value) return;
				m_Active = value;
				if (value) Activate();
				else if (InScene)
					foreach (Component c in m_Components.ToArray())
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && b.m_OnEnableSent) { b.m_OnEnableSent = false; Scene.Send(b, "OnDisable"); }
					}
			}
		}

		internal void Activate()
		{
			if (!m_Active || !InScene) return;
			foreach (Component c in m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null) b.Wake();
			}
		}

		public Component AddComponent(Type t)
		{
			foreach (RequireComponent req in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type r in req.m_Types)
					if (GetComponent(r) == null) AddComponent(r);
			Component c = (Component)Activator.CreateInstance(t, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && m_Active && InScene) b.Wake();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			// An inactive object's own components are skipped, but its children are still
			// searched, unlike Unity, where children of an inactive object count as inactive and
			// are skipped.
			if (m_Active)
			{
				Component c = GetComponent(type);
				if (c != null) return c;
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				Component c = child.m_GameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		/// <summary>Called on a copy made by Instantiate, once its fields are copied.</summary>
		internal virtual void Cloned() { }
		internal override string GetName() { return m_GameObject != null ? m_GameObject.name : ""; }
		internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; }

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Camera camera { get { return m_GameObject.camera; } }
		public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public Component GetComponentInChildren(Type t) { return m_GameObject.GetComponentInChildren(t); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b == null || !b.m_Awake) return;
				if (value && m_GameObject.m_Active && m_GameObject.InScene) b.Wake();
				else if (!value && b.m_OnEnableSent) { b.m_OnEnableSent = false; Scene.Send(b, "OnDisable"); }
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awake, m_OnEnableSent, m_Started;

		public MonoBehaviour() { }

		/// <summary>Awake once, then OnEnable when enabled.</summary>
		internal void Wake()
		{
			if (!m_Awake) { m_Awake = true; Scene.Send(this, "Awake"); }
			if (enabled && !m_OnEnableSent && !m_Destroyed && m_GameObject.m_Active) { m_OnEnableSent = true; Scene.Send(this, "OnEnable"); }
		}

		internal bool Live { get { return !m_Destroyed && enabled && m_Awake && m_GameObject.m_Active && m_GameObject.InScene; } }
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		internal Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				SetParentLocal(value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				m_LocalScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}
		internal void SetParentLocal(Transform value)
		{
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = value;
			if (value != null) value.m_Children.Add(this);
		}
		internal Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

		public Transform GetChild(int index) { return m_Children[index]; }
		public int childCount { get { return m_Children.Count; } }
		public int GetChildCount() { return m_Children.Count; }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? q : m_Parent.TransformPoint(q);
		}
		internal Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 q = m_Parent == null ? w : m_Parent.InverseTransformPoint(w);
			q = Quaternion.Inverse(m_LocalRotation) * (q - m_LocalPosition);
			return new Vector3(Div(q.x, m_LocalScale.x), Div(q.y, m_LocalScale.y), Div(q.z, m_LocalScale.z));
		}
		internal Vector3 InverseTransformDirection(Vector3 d)
		{
			return InverseTransformPoint(position + d) - InverseTransformPoint(position);
		}
		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent == null ? m : Matrix4x4.Multiply(m_Parent.localToWorldMatrix, m);
			}
		}
		static float Div(float a, float b) { return Math.Abs(b) < 1e-12f ? 0f : a / b; }
	}
}
