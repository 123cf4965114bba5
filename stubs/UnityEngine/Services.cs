// Stand-in for Unity's static services: SceneManager, Time, Input, Screen, PlayerPrefs (kept in a
// file under Application.persistentDataPath), Application and Debug (to the console).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal string m_Name;
		internal int m_BuildIndex;
		public string name { get { return m_Name; } }
		public int buildIndex { get { return m_BuildIndex; } }
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return Runtime.Active; }
		public static void LoadScene(string sceneName) { Runtime.RequestLoad(Runtime.IndexOf(sceneName)); }
		public static void LoadScene(int sceneBuildIndex) { Runtime.RequestLoad(sceneBuildIndex); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(Runtime.IndexOf(sceneName)); }

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			AsyncOperation op = new AsyncOperation { m_Index = sceneBuildIndex };
			Runtime.Loads.Add(op);
			return op;
		}

		/// <summary>
		/// Every load is reported with LoadSceneMode.Single, even when Unity would report the mode
		/// actually used.
		/// </summary>
		internal static void RaiseLoaded(Scene scene)
		{
			if (sceneLoaded != null)
				sceneLoaded(scene, LoadSceneMode.Single);
		}

		internal static void ClearHandlers() { sceneLoaded = null; }
	}
}

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal int m_Index;
		internal float m_Progress;
		internal bool m_Done;
		public bool allowSceneActivation = true;
		public float progress { get { return m_Progress; } }
		public bool isDone { get { return m_Done; } }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float unscaledDeltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = smoothDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Last = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		private static bool s_Mouse, s_MouseLast, s_MouseDown, s_MouseUp;
		private static Touch[] s_Touches = new Touch[0];

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		/// <summary>
		/// Only button 0 is tracked here, so other buttons always give false, unlike Unity, which
		/// reports each mouse button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }

		internal static void SetKey(KeyCode key, bool held)
		{
			if (held)
				s_Held.Add(key);
			else
				s_Held.Remove(key);
		}

		internal static void SetTouches(Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

		internal static void SetMouse(Vector3 position, bool held)
		{
			mousePosition = position;
			s_Mouse = held;
		}

		internal static void BeginFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			foreach (KeyCode k in s_Held)
				if (!s_Last.Contains(k))
					s_Down.Add(k);
			foreach (KeyCode k in s_Last)
				if (!s_Held.Contains(k))
					s_Up.Add(k);
			s_Last.Clear();
			s_Last.UnionWith(s_Held);
			s_MouseDown = s_Mouse && !s_MouseLast;
			s_MouseUp = !s_Mouse && s_MouseLast;
			s_MouseLast = s_Mouse;
		}

		internal static void Reset()
		{
			s_Held.Clear();
			s_Last.Clear();
			s_Down.Clear();
			s_Up.Clear();
			s_Mouse = s_MouseLast = s_MouseDown = s_MouseUp = false;
			s_Touches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These sizes are fixed defaults that tests may set, unlike Unity, where Screen.width and
		/// height are read-only and follow the real display.
		/// </summary>
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
	}

	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, string> s_Values = new Dictionary<string, string>();

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return s_Values.TryGetValue("i:" + key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return s_Values.TryGetValue("f:" + key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return s_Values.TryGetValue("s:" + key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Put("i:", key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Put("f:", key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Put("s:", key, value); }

		// Unity keeps one value a key: setting it under another type replaces it.
		private static void Put(string type, string key, string value)
		{
			s_Values.Remove("i:" + key);
			s_Values.Remove("f:" + key);
			s_Values.Remove("s:" + key);
			s_Values[type + key] = value;
			// The whole file is rewritten on every set, unlike Unity, which keeps changes in
			// memory until Save or quit.
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in s_Values)
				lines.Add(Escape(pair.Key) + "\t" + Escape(pair.Value));
			File.WriteAllLines(FilePath, lines);
		}

		internal static void Load()
		{
			s_Values.Clear();
			if (!File.Exists(FilePath))
				return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0)
					s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		private static string Unescape(string s)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char next = s[++i];
					b.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next);
				}
				else
					b.Append(s[i]);
			}
			return b.ToString();
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
		public static int targetFrameRate { get; set; } = -1;
		public static bool isQuitting { get; internal set; }
		public static readonly List<string> OpenedUrls = new List<string>();

		/// <summary>
		/// The URL is only recorded and logged, never opened, unlike Unity, which hands it to the
		/// system browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			OpenedUrls.Add(url);
			Debug.Log("[Application] OpenURL " + url);
		}

		/// <summary>
		/// Nothing stops here: a flag is set and a line logged, unlike a Unity player, which shuts
		/// down.
		/// </summary>
		public static void Quit()
		{
			isQuitting = true;
			Debug.Log("[Application] Quit");
		}
	}

	public static class Debug
	{
		public static bool Quiet;
		/// <summary>
		/// Output goes to the process console, and Quiet silences Log and LogWarning but not
		/// LogError.
		/// </summary>
		public static void Log(object message) { if (!Quiet) Console.WriteLine(message); }
		public static void LogWarning(object message) { if (!Quiet) Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Runtime.Report(exception); }
		/// <summary>
		/// These overloads draw nothing, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	// Stand-in only: the host's side of the engine (what Unity's player does for a game).
	public static class EngineHost
	{
		public static float FrameStep = 1f / 60f;

		public static List<Exception> Exceptions { get { return Runtime.Exceptions; } }

		public static void Reset(string persistentDataPath)
		{
			Runtime.Reset();
			SceneManagement.SceneManager.ClearHandlers();
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Application.OpenedUrls.Clear();
			Application.isQuitting = false;
			Application.persistentDataPath = persistentDataPath;
			PlayerPrefs.Load();
		}

		public static void RegisterScene(string name, Action build) { Runtime.Scenes.Add((name, build)); }

		// Keeps a GameObject as an asset (a prefab): out of the scene, no messages; Instantiate gives live copies.
		public static GameObject MakePrefab(GameObject gameObject)
		{
			Runtime.MakeAsset(gameObject);
			return gameObject;
		}

		public static void Frame() { Runtime.Frame(FrameStep); }

		public static void Run(float seconds)
		{
			for (float t = 0f; t < seconds - 1e-5f; t += FrameStep)
				Frame();
		}

		public static void SetKey(KeyCode key, bool held) { Input.SetKey(key, held); }
		public static void SetTouches(params Touch[] touches) { Input.SetTouches(touches); }
		public static void SetMouse(Vector3 position, bool held) { Input.SetMouse(position, held); }

		public static void AddAnimationEvent(Animator animator, string trigger, float delay, string method)
		{
			animator.AddEvent(trigger, delay, method);
		}
	}
}
