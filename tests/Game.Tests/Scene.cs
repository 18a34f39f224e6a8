using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Builds a test's scene as the editor would and runs it: a fresh engine for each test.</summary>
	public abstract class Scene : System.IDisposable
	{
		protected Scene()
		{
			EngineHost.Reset();
			EngineHost.SetDataFolder(Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N")));
			EngineHost.ResourcesFolder = Path.Combine(Root, "src", "Resources");
			EngineHost.SetLevels("splash", "mainmenu", "newgame", "map 1", "simplebowl", "endgame");
		}

		public void Dispose()
		{
			Assert.Empty(EngineHost.Exceptions);
			Directory.Delete(EngineHost.DataFolder, true);
		}

		protected static string Root
		{
			get
			{
				string dir = System.AppContext.BaseDirectory;
				while (!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
				return dir;
			}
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
	}
}
