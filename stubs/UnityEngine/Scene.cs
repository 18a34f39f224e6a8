// A stand-in for the Unity engine: the scene's objects, the frame loop, messages, destruction and level loads.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> s_Pending = new List<KeyValuePair<Object, float>>();
		internal static string[] s_Levels = new string[0];
		internal static int s_PendingLevel = -1;
		internal static AsyncOperation s_PendingOp;
		static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		static MethodInfo Method(Type t, string name, int arity)
		{
			string key = t.FullName + ":" + name + ":" + arity;
			MethodInfo m;
			if (s_Methods.TryGetValue(key, out m)) return m;
			for (Type b = t; m == null && b != null && b != typeof(MonoBehaviour); b = b.BaseType)
				foreach (MethodInfo mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == arity) { m = mi; break; }
			s_Methods[key] = m;
			return m;
		}

		/// <summary>Calls a message by name; an exception is logged and kept, as the engine goes on with the frame.</summary>
		internal static void Send(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = Method(b.GetType(), name, arg == null ? 0 : 1);
			if (m == null) return;
			try
			{
				m.Invoke(b, arg == null ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				EngineHost.Exceptions.Add(e.InnerException);
				Debug.LogError(e.InnerException);
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects.ToArray())
				foreach (Component c in go.m_Components)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null) list.Add(b);
				}
			return list;
		}

		internal static void Frame()
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.Live && !b.m_Started) { b.m_Started = true; Send(b, "Start"); }
			foreach (MonoBehaviour b in Behaviours())
				if (b.Live && b.m_Started) Send(b, "Update");
			foreach (MonoBehaviour b in Behaviours())
				if (b.Live && b.m_Started) Send(b, "LateUpdate");
			Render();
			EndOfFrame();
		}

		// Each enabled camera renders: the scripts on its object get OnPreCull and OnPostRender.
		static void Render()
		{
			foreach (Object o in Find(typeof(Camera), false))
			{
				Camera c = (Camera)o;
				if (!c.enabled) continue;
				// Unity also sends OnPreRender to a camera's scripts between these two; this stub
				// sends only OnPreCull and OnPostRender.
				foreach (string message in new string[] { "OnPreCull", "OnPostRender" })
					foreach (Component comp in c.m_GameObject.m_Components.ToArray())
					{
						MonoBehaviour b = comp as MonoBehaviour;
						if (b != null && b.Live) Send(b, message);
					}
			}
		}

		static void EndOfFrame()
		{
			List<KeyValuePair<Object, float>> due = s_Pending.FindAll(p => p.Value <= Time.time);
			s_Pending.RemoveAll(p => p.Value <= Time.time);
			foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
			if (s_PendingLevel >= 0) LoadNow();
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.m_Destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.m_GameObject);
				bool inScene = go.InScene;
				foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c, inScene);
				go.transform.SetParentLocal(null);
				go.m_Destroyed = true;
				s_Objects.Remove(go);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				// Destroying a Transform is silently ignored here; Unity refuses it too, but logs
				// an error.
				if (comp is Transform) return;
				DestroyComponent(comp, comp.m_GameObject.InScene);
				comp.m_GameObject.m_Components.Remove(comp);
				return;
			}
			o.m_Destroyed = true;
		}

		static void DestroyComponent(Component c, bool inScene)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && inScene)
			{
				if (b.m_OnEnableSent) { b.m_OnEnableSent = false; Send(b, "OnDisable"); }
				if (b.m_Awake) Send(b, "OnDestroy");
			}
			c.m_Destroyed = true;
		}

		internal static void RequestLoad(int index, AsyncOperation op)
		{
			if (index < 0 || index >= s_Levels.Length)
			{
				Debug.LogError("Level couldn't be loaded because it is not in the build list: " + index);
				return;
			}
			s_PendingLevel = index;
			s_PendingOp = op;
		}

		static void LoadNow()
		{
			int index = s_PendingLevel;
			s_PendingLevel = -1;
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.m_Parent == null && !go.m_KeepOnLoad && go.InScene) DestroyNow(go);
			Application.s_LoadedLevel = index;
			Time.s_LevelLoadTime = Time.time;
			if (s_PendingOp != null) { s_PendingOp.m_Progress = 1f; s_PendingOp = null; }
			foreach (MonoBehaviour b in Behaviours())
				if (b.Live) Send(b, "OnLevelWasLoaded", index);
		}

		internal static Object[] Find(Type type, bool sceneOnly)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in s_Objects)
			{
				if (!go.m_Active || !go.InScene) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
	}
}
