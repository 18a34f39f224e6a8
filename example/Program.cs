// The start: does the Unity player's part for the game's first scene, and no more. It names the
// folders and the level list, builds the splash scene from the game's classes, and runs frames
// until the game has loaded the main menu.
using System;
using System.IO;
using UnityEngine;

public static class FirstScene
{
	public static readonly string[] Levels = { "splash", "mainmenu", "newgame", "map 1", "simplebowl", "endgame" };

	/// <summary>The folder holding Game.sln, found upwards from here.</summary>
	public static string Root
	{
		get
		{
			string dir = AppContext.BaseDirectory;
			while (dir != null && !File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
			return dir ?? Directory.GetCurrentDirectory();
		}
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>A sound prefab: an AudioSource whose clip is absent, as all art is.</summary>
	static GameObject Sound(string name)
	{
		GameObject sound = new GameObject(name);
		EngineHost.MarkPrefab(sound);
		sound.AddComponent<AudioSource>();
		return sound;
	}

	/// <summary>
	/// The prefab of the persistent managers: GameDB with its default database, GameState with its
	/// notification dialog (closed by its OK button) and its sound pools' prefabs, the store, the render targets, and the main camera with the GuiManager
	/// (it does not see layer 10, the virtual windows' layer).
	/// </summary>
	public static GameObject ManagersPrefab()
	{
		GameObject managers = new GameObject("Managers");
		EngineHost.MarkPrefab(managers);
		GameDB db = managers.AddComponent<GameDB>();
		db.defaultDB = Resources.Load("DefaultDB") as TextAsset;
		GameState state = managers.AddComponent<GameState>();
		managers.AddComponent<Store>();
		managers.AddComponent<JOMRenderTargetManager>();

		GameObject notification = new GameObject("Notification");
		EngineHost.MarkPrefab(notification);
		NotificationDialogController dialog = notification.AddComponent<NotificationDialogController>();
		dialog.titleText = Child(notification, "Title").AddComponent<LocalizeText>();
		dialog.description = Child(notification, "Description").AddComponent<LocalizeText>();
		GameObject ok = Child(notification, "OK");
		ok.transform.localPosition = new Vector3(0, -2, -1);
		ok.AddComponent<MeshCollider>();
		ok.AddComponent<ButtonCloseDialog>().controller = dialog;
		state.notificationPrefab = notification;
		state.positiveAudio = Sound("Positive Audio");
		state.positiveAudio4 = Sound("Positive Audio4");
		state.positiveAudio5 = Sound("Positive Audio5");
		state.negativeAudio = Sound("Negative Audio");

		GameObject camera = Child(managers, "Main Camera");
		camera.transform.position = new Vector3(0, 0, -100);
		camera.tag = "MainCamera";
		Camera view = camera.AddComponent<Camera>();
		view.orthographic = true;
		view.cullingMask = ~(1 << 10);
		camera.AddComponent<GuiManager>();
		return managers;
	}

	/// <summary>The splash: JOMLoadGame with the renderer of its image, its progress bar and the managers' prefab to make.</summary>
	public static JOMLoadGame Build()
	{
		EngineHost.ResourcesFolder = Path.Combine(Root, "src", "Resources");
		EngineHost.SetLevels(Levels);

		GameObject splash = new GameObject("Splash");
		splash.active = false;
		splash.AddComponent<MeshRenderer>(); // shows the splash image
		JOMLoadGame loader = splash.AddComponent<JOMLoadGame>();
		loader.prefabList = new GameObject[] { ManagersPrefab() };
		GameObject bar = Child(splash, "Progress Bar");
		bar.active = false;
		loader.progressBar = bar.AddComponent<ProgressBarMesh>();
		bar.active = true;
		splash.active = true;
		return loader;
	}
}

public static class Program
{
	public static int Main()
	{
		EngineHost.SetDataFolder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MarbleJar"));
		Console.WriteLine("Saved progress: " + (PlayerPrefs.GetString("defaultProfile", null) != null ? "found in " : "none yet in ") + EngineHost.DataFolder);
		FirstScene.Build();
		for (int frame = 0; frame < 2000 && Application.loadedLevelName != "mainmenu"; frame++)
			EngineHost.Step(1f / 30f);

		if (Application.loadedLevelName != "mainmenu" || !GameDB.Instance || !GameState.Instance)
		{
			Console.Error.WriteLine("The game did not reach the main menu.");
			return 1;
		}
		Console.WriteLine("Loaded: " + Application.loadedLevelName + " after " + Time.realtimeSinceStartup.ToString("0.0") + " s");
		Console.WriteLine("Puzzles: " + GameDB.Instance.NumPuzzles + ", next level: " + GameDB.Instance.NextLevelIndex
			+ ", new player: " + GameDB.Instance.ShowFirstStoryPage + ", coins: " + GameState.Coins);
		GameDB.Instance.SaveDatabase();
		return EngineHost.Exceptions.Count == 0 ? 0 : 1;
	}
}
