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

		/// <summary>The persistent managers as the splash makes them: GameDB, GameState, the store and the GUI camera.</summary>
		protected static GameObject Managers()
		{
			GameObject managers = Object.Instantiate(FirstScene.ManagersPrefab()) as GameObject;
			Frames(1);
			return managers;
		}
	}
}
