// A stand-in for the Unity engine: the host's side (not Unity's API), for the start and the tests:
// reset, folders and level list, prefabs, frame steps, input and the physics messages nothing simulates.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Exceptions thrown by game messages; the engine logs them and goes on, as Unity does.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }
		/// <summary>The folder of saved settings (PlayerPrefs) and of Application.dataPath.</summary>
		public static string DataFolder { get; private set; } = System.IO.Path.GetTempPath();
		/// <summary>The folder Resources.Load reads.</summary>
		public static string ResourcesFolder { get; set; } = "Resources";

		/// <summary>Empties the scene and brings time, input, screen, random and level state back to a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Scene.s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			Scene.s_Objects.Clear();
			Scene.s_Pending.Clear();
			Scene.s_PendingLevel = -1;
			Scene.s_Levels = new string[0];
			Application.s_LoadedLevel = 0;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Physics.gravity = new Vector3(0, -9.81f, 0);
			Random.s_Rng = new System.Random(1);
			Exceptions.Clear();
			QuitRequested = false;
			PlayerPrefs.Load();
		}

		public static void SetDataFolder(string folder)
		{
			System.IO.Directory.CreateDirectory(folder);
			DataFolder = folder;
			PlayerPrefs.Load();
		}

		/// <summary>The build's level list: Application.LoadLevel finds levels by these names and indexes.</summary>
		public static void SetLevels(params string[] names) { Scene.s_Levels = names; }

		/// <summary>Makes the object an asset: it and its children leave the scene and get no messages.</summary>
		public static void MarkPrefab(GameObject prefab) { prefab.m_Prefab = true; }

		/// <summary>Runs one frame of dt seconds: Start, Update, LateUpdate, then destruction and level loads.</summary>
		public static void Step(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			Scene.Frame();
			Input.EndFrame();
		}

		public static void SetMouse(Vector3 position, bool pressed)
		{
			Input.s_MousePosition = position;
			Input.s_Mouse = pressed;
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) Input.s_Keys.Add(key); else Input.s_Keys.Remove(key);
		}

		/// <summary>Delivers OnCollisionEnter/OnCollisionExit (other's collision) or OnTriggerEnter (other's collider) to target.</summary>
		public static void SendPhysicsMessage(GameObject target, string message, GameObject other)
		{
			object arg = message.StartsWith("OnTrigger") ? (object)other.collider : new Collision(other);
			foreach (Component c in target.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.Live) Scene.Send(b, message, arg);
			}
		}
	}
}
