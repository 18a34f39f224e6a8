// A stand-in for the Unity engine: Object with Unity's null, instantiation, destruction and the Find calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value; }

		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object o) { return this == (o as Object); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Destruction --------------------------------------------------------
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Scene.s_Pending.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component) go = ((Component)target).gameObject;
			// Any object, root or child, marks its root to be kept; Unity applies
			// DontDestroyOnLoad only to root objects and warns for others.
			if (go != null) go.transform.root.gameObject.m_KeepOnLoad = true;
		}

		// Find ---------------------------------------------------------------
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type) { return Scene.Find(type, false); }
		public static Object[] FindSceneObjectsOfType(Type type) { return Scene.Find(type, true); }

		// Instantiate ----------------------------------------------------------
		public static Object Instantiate(Object original)
		{
			Component c = original as Component;
			GameObject go = c != null ? c.gameObject : original as GameObject;
			return go == null ? Instantiate(original, Vector3.zero, Quaternion.identity) : Instantiate(original, go.transform.position, go.transform.rotation);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component c = original as Component;
			if (c != null) go = c.gameObject;
			if (go == null) return (Object)original.MemberwiseClone();
			GameObject copy = Clone(go, position, rotation);
			if (c == null) return copy;
			return copy.m_Components[go.m_Components.IndexOf(c)];
		}

		static GameObject Clone(GameObject src, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(src, map);
			root.name = src.name + "(Clone)";
			root.transform.localScale = src.transform.localScale;
			root.transform.rotation = rotation;
			root.transform.position = position;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			foreach (Object o in map.Values)
				if (o is GameObject) ((GameObject)o).m_Prefab = false;
			foreach (Object o in map.Values)
				if (o is GameObject) ((GameObject)o).Activate();
			return root;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.m_Active = src.m_Active;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				go.m_Components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.m_Children.ToArray())
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.SetParentLocal(go.transform);
			}
			go.m_Prefab = true; // no messages until the whole clone is wired
			return go;
		}

		// Copies what the engine serializes: an engine component's whole state, and a script's public fields
		// of plain values, engine objects and arrays or lists of them, with its enabled flag.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool script = from is MonoBehaviour;
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				bool all = !script || t == typeof(Behaviour);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Only public, non-readonly fields of plain, value, engine-object, array or
					// list types are copied; Unity also copies private fields marked
					// SerializeField and fields of Serializable classes, which are skipped here.
					if (!all && (f.IsInitOnly || !f.IsPublic || !Serialized(f.FieldType))) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			to.Cloned();
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray) return Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t);
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null) { Object n; return map.TryGetValue(o, out n) ? n : o; }
			Array a = v as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList l = v as IList;
			if (l != null)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) copy.Add(Remap(e, map));
				return copy;
			}
			return v;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type[] m_Types;
		public RequireComponent(Type t) { m_Types = new Type[] { t }; }
		public RequireComponent(Type t, Type t2) { m_Types = new Type[] { t, t2 }; }
	}
}
