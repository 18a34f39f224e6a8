// A stand-in for the Unity engine: time, input, the application and its levels, screen, saved settings,
// resources, file downloads and logging.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		static float s_Time, s_Real, s_Delta;
		internal static float s_LevelLoadTime;
		public static float timeScale { get; set; } = 1f;
		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_Delta; } }
		public static float realtimeSinceStartup { get { return s_Real; } }
		public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
		internal static void Advance(float dt)
		{
			s_Delta = dt * timeScale;
			s_Time += s_Delta;
			// realtimeSinceStartup only moves with the dt the host passes in; Unity reads the real
			// clock.
			s_Real += dt;
		}
		internal static void Reset() { s_Time = s_Real = s_Delta = s_LevelLoadTime = 0f; timeScale = 1f; }
	}

	public enum KeyCode { None = 0, Escape = 27, Space = 32, M = 109, P = 112, RightArrow = 275, LeftArrow = 276, Menu = 319 }

	public static class Input
	{
		internal static Vector3 s_MousePosition;
		internal static bool s_Mouse, s_MouseThisFrame, s_MouseLastFrame;
		internal static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_KeysThisFrame = new HashSet<KeyCode>(), s_KeysLastFrame = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool GetKeyUp(KeyCode key) { return s_KeysLastFrame.Contains(key) && !s_KeysThisFrame.Contains(key); }
		/// <summary>The player's default "Horizontal" axis: the right arrow key gives 1, the left -1.</summary>
		public static float GetAxis(string axisName)
		{
			if (axisName != "Horizontal") return 0f;
			// Jumps straight to -1, 0 or 1 from the arrow keys alone; Unity's default Horizontal
			// axis also reads A and D and eases toward its value.
			return (s_KeysThisFrame.Contains(KeyCode.RightArrow) ? 1f : 0f) - (s_KeysThisFrame.Contains(KeyCode.LeftArrow) ? 1f : 0f);
		}
		/// <summary>
		/// Only button 0 is ever down; buttons 1 and 2, which Unity reports, always give false.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_MouseThisFrame; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseThisFrame && !s_MouseLastFrame; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !s_MouseThisFrame && s_MouseLastFrame; }

		internal static void BeginFrame()
		{
			s_MouseThisFrame = s_Mouse;
			s_KeysThisFrame = new HashSet<KeyCode>(s_Keys);
		}
		internal static void EndFrame()
		{
			s_MouseLastFrame = s_MouseThisFrame;
			s_KeysLastFrame = s_KeysThisFrame;
		}
		internal static void Reset()
		{
			s_MousePosition = Vector3.zero;
			s_Mouse = s_MouseThisFrame = s_MouseLastFrame = false;
			s_Keys.Clear(); s_KeysThisFrame.Clear(); s_KeysLastFrame.Clear();
		}
	}

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, IPhonePlayer = 8 }

	public class AsyncOperation
	{
		internal float m_Progress;
		public float progress { get { return m_Progress; } }
	}

	public static class Application
	{
		internal static int s_LoadedLevel;
		/// <summary>
		/// platform and isEditor are fixed values here; Unity reports the platform it actually runs
		/// on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get; set; }
		/// <summary>The player's data folder, inside the host's data folder.</summary>
		public static string dataPath { get { return Path.Combine(EngineHost.DataFolder, "Data").Replace('\\', '/'); } }
		public static int loadedLevel { get { return s_LoadedLevel; } }
		public static string loadedLevelName { get { return s_LoadedLevel < Scene.s_Levels.Length ? Scene.s_Levels[s_LoadedLevel] : ""; } }
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(int index) { Scene.RequestLoad(index, null); }
		public static void LoadLevel(string name) { Scene.RequestLoad(Array.IndexOf(Scene.s_Levels, name), null); }
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			Scene.RequestLoad(Array.IndexOf(Scene.s_Levels, levelName), op);
			return op;
		}
		public static void Quit() { EngineHost.QuitRequested = true; }
	}

	public static class Screen
	{
		static int s_Width, s_Height;
		static bool s_Full;
		static readonly Resolution[] s_Resolutions = { Res(800, 600), Res(1024, 768), Res(1280, 720), Res(1280, 800), Res(1920, 1080) };
		static Resolution Res(int w, int h) { Resolution r = new Resolution(); r.width = w; r.height = h; return r; }

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static bool fullScreen { get { return s_Full; } }
		public static Resolution[] resolutions { get { return (Resolution[])s_Resolutions.Clone(); } }
		public static Resolution[] GetResolution { get { return resolutions; } }
		/// <summary>
		/// Always the last listed size, 1920 by 1080; Unity reports the display's current mode.
		/// </summary>
		public static Resolution currentResolution { get { return s_Resolutions[s_Resolutions.Length - 1]; } }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		/// <summary>
		/// Applied at once here; Unity applies a resolution change when the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; s_Full = fullscreen; }
		internal static void Reset()
		{
			SetResolution(1024, 768, false);
			autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
		}
		static Screen() { Reset(); }
	}

	/// <summary>Saved settings: kept in memory and written to a file in the host's data folder at each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static string FilePath { get { return Path.Combine(EngineHost.DataFolder, "PlayerPrefs.txt"); } }

		public static int GetInt(string key, int defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		static void Set(string key, object value)
		{
			s_Values[key] = value;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in s_Values)
			{
				string type = p.Value is int ? "i" : (p.Value is float ? "f" : "s");
				string text = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : p.Value.ToString();
				sb.Append(type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			// Written to disk at every change; Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting.
			File.WriteAllText(FilePath, sb.ToString());
		}

		internal static void Load()
		{
			s_Values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string key = Unescape(f[1]), text = Unescape(f[2]);
				if (f[0] == "i") s_Values[key] = int.Parse(text, CultureInfo.InvariantCulture);
				else if (f[0] == "f") s_Values[key] = float.Parse(text, CultureInfo.InvariantCulture);
				else s_Values[key] = text;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}

	public class TextAsset : Object
	{
		string m_Text;
		public TextAsset(string text) { m_Text = text; }
		public string text { get { return m_Text; } }
	}

	/// <summary>
	/// Reads the host's resources folder: a text file is a TextAsset, an image a blank placeholder
	/// texture of its name (images are not decoded); anything else (sound, materials) is absent.
	/// </summary>
	public static class Resources
	{
		static readonly string[] s_TextExtensions = { ".txt", ".bytes", ".xml", ".json", ".csv" };
		static readonly string[] s_ImageExtensions = { ".png", ".jpg" };
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found = null;
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in s_TextExtensions)
				{
					string file = Path.Combine(EngineHost.ResourcesFolder, path + ext);
					if (found == null && File.Exists(file)) found = new TextAsset(File.ReadAllText(file));
				}
			if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
				foreach (string ext in s_ImageExtensions)
					if (found == null && File.Exists(Path.Combine(EngineHost.ResourcesFolder, path + ext))) found = new Texture2D(2, 2, TextureFormat.ARGB32, false);
			if (found != null) found.name = Path.GetFileName(path);
			return found;
		}
	}

	/// <summary>Downloads: file:// URLs are read at once; other schemes fail, as there is no network.</summary>
	public class WWW
	{
		string m_Error;
		Texture2D m_Texture;
		readonly float m_Start = Time.realtimeSinceStartup;
		public WWW(string url)
		{
			this.url = url;
			if (!url.StartsWith("file://")) { m_Error = "unsupported URL"; return; }
			string path = url.Substring("file://".Length);
			if (!File.Exists(path)) { m_Error = "Couldn't open file " + path; return; }
			m_Texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
		}
		public string url { get; private set; }
		/// <summary>A load takes a frame at least: it is done from the next frame on.</summary>
		public bool isDone { get { return Time.realtimeSinceStartup > m_Start; } }
		public string error { get { return isDone ? m_Error : null; } }
		public Texture2D texture { get { return isDone ? m_Texture : null; } }
		public void Dispose() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	/// <summary>Editor drawing: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
