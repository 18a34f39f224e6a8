using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>A fresh engine and data folder for each test; helpers build its scene as the editor would.</summary>
	public abstract class Scene : System.IDisposable
	{
		protected Scene()
		{
			EngineHost.Reset();
			EngineHost.SetDataFolder(Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N")));
			EngineHost.ResourcesFolder = Path.Combine(FirstScene.Root, "src", "Resources");
			EngineHost.SetLevels(FirstScene.Levels);
		}

		public virtual void Dispose()
		{
			Directory.Delete(EngineHost.DataFolder, true);
			Assert.Empty(EngineHost.Exceptions);
		}

		/// <summary>An inactive object with these components, to be wired and then activated.</summary>
		protected static GameObject Build(string name, params System.Type[] components)
		{
			GameObject go = new GameObject(name);
			go.active = false;
			foreach (System.Type t in components) go.AddComponent(t);
			return go;
		}

		protected static GameObject Prefab(string name, params System.Type[] components)
		{
			GameObject go = new GameObject(name);
			EngineHost.MarkPrefab(go);
			foreach (System.Type t in components) go.AddComponent(t);
			return go;
		}

		protected static void Frames(int count, float dt = 0.02f)
		{
			for (int i = 0; i < count; i++) EngineHost.Step(dt);
		}

		protected static GameObject Child(GameObject parent, string name, params System.Type[] components)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			foreach (System.Type t in components) child.AddComponent(t);
			return child;
		}

		/// <summary>Where a world point shows on the screen of an orthographic camera facing +z, w by h pixels.</summary>
		protected static Vector3 ScreenPoint(Camera camera, Vector3 world, float w, float h)
		{
			Vector3 d = world - camera.transform.position;
			return new Vector3((d.x / (camera.orthographicSize * camera.aspect) + 1) * 0.5f * w, (d.y / camera.orthographicSize + 1) * 0.5f * h, 0);
		}

		/// <summary>The player moves the mouse to a screen point, presses and releases.</summary>
		protected static void Click(Vector3 screen)
		{
			EngineHost.SetMouse(screen, false);
			Frames(1);
			EngineHost.SetMouse(screen, true);
			Frames(1);
			EngineHost.SetMouse(screen, false);
			Frames(1);
		}

		protected static void Click(GameObject button)
		{
			Click(OnScreen(button.transform.position));
		}

		/// <summary>Where a world point shows through the main camera.</summary>
		protected static Vector3 OnScreen(Vector3 world)
		{
			return ScreenPoint(Camera.mainCamera, world, Screen.width, Screen.height);
		}

		/// <summary>The player presses at one world point, drags to another and lets go.</summary>
		protected static void Drag(Vector3 from, Vector3 to)
		{
			EngineHost.SetMouse(OnScreen(from), false);
			Frames(1);
			EngineHost.SetMouse(OnScreen(from), true);
			Frames(1);
			EngineHost.SetMouse(OnScreen(to), true);
			Frames(1);
			EngineHost.SetMouse(OnScreen(to), false);
			Frames(1);
		}

		/// <summary>The player presses and releases a key.</summary>
		protected static void Key(KeyCode key)
		{
			EngineHost.SetKey(key, true);
			Frames(1);
			EngineHost.SetKey(key, false);
			Frames(1);
		}

		/// <summary>The game quits; a new start finds the same saved data.</summary>
		protected static void Quit()
		{
			string folder = EngineHost.DataFolder;
			EngineHost.Reset();
			EngineHost.SetDataFolder(folder);
			EngineHost.SetLevels(FirstScene.Levels);
		}

		/// <summary>The persistent managers as the splash makes them: GameDB, GameState, the store and the GUI camera.</summary>
		protected static GameObject Managers()
		{
			GameObject managers = Object.Instantiate(FirstScene.ManagersPrefab()) as GameObject;
			Frames(1);
			return managers;
		}
	}
}
