// Stand-in for Unity's runtime services: Time, Input, Screen, Application, PlayerPrefs (kept in a file in
// the data folder), Resources (text files under the game's Resources folder, prefabs the host registered,
// blank placeholders for art), Debug (prints) and SystemInfo. The host sets time, touches and platform.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public TouchPhase phase { get; internal set; }
		public Vector2 position { get; internal set; }
	}

	public static class Time
	{
		static float s_timeScale = 1f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = value; } }

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * s_timeScale;
			unscaledTime += dt;
		}

		internal static void Reset()
		{
			s_timeScale = 1f;
			deltaTime = unscaledDeltaTime = unscaledTime = 0f;
		}
	}

	/// <summary>One finger and the keys of one frame, set by the host (BeginTouch, MoveTouch, EndTouch, PressKey).</summary>
	public static class Input
	{
		static readonly List<Touch> s_touches = new List<Touch>();
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();

		public static int touchCount { get { return s_touches.Count; } }
		public static Touch[] touches { get { return s_touches.ToArray(); } }
		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_touches.Count > 0 && s_touches[0].phase != TouchPhase.Ended;
		}

		public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key); }

		public static void BeginTouch(Vector2 position) { Set(TouchPhase.Began, position); }

		public static void MoveTouch(Vector2 position)
		{
			if (s_touches.Count == 0) Set(TouchPhase.Began, position);
			else Set(s_touches[0].phase == TouchPhase.Began ? TouchPhase.Began : TouchPhase.Moved, position);
		}

		public static void EndTouch()
		{
			if (s_touches.Count > 0) Set(TouchPhase.Ended, s_touches[0].position);
		}

		public static void PressKey(KeyCode key) { s_keys.Add(key); }

		static void Set(TouchPhase phase, Vector2 position)
		{
			s_touches.Clear();
			s_touches.Add(new Touch { fingerId = 0, phase = phase, position = position });
			mousePosition = position;
		}

		internal static void EndFrame()
		{
			s_keys.Clear();
			if (s_touches.Count == 0) return;
			Touch t = s_touches[0];
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) s_touches.Clear();
			else Set(TouchPhase.Stationary, t.position);
		}

		internal static void Reset()
		{
			s_touches.Clear();
			s_keys.Clear();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is fixed at 740 by 1136 pixels; Unity reports the real window or device
		/// resolution.
		/// </summary>
		public static int width { get; } = 740;
		public static int height { get; } = 1136;
	}

	public static class Application
	{
		static string s_dataPath = "save";

		/// <summary>The platform the game believes it runs on; the host sets it.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor; } }

		/// <summary>The data folder: PlayerPrefs and the stand-ins' files live here; the host sets it.</summary>
		public static string persistentDataPath
		{
			get { return s_dataPath; }
			set { s_dataPath = value; PlayerPrefs.Reload(); }
		}

		public static void LoadLevel(string name) { EngineLoop.RequestScene(name); }

		public static void Quit()
		{
			if (EngineLoop.quitRequested) return;
			EngineLoop.quitRequested = true;
			EngineLoop.Broadcast("OnApplicationQuit");
		}

		/// <summary>
		/// Only prints the address; Unity opens it in the browser or the app that handles it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = File.Exists(FilePath)
						? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				}
				return s_values;
			}
		}

		internal static void Reload() { s_values = null; }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(Values));
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			// Each set writes the whole file at once; Unity keeps changes in memory until Save is
			// called or the application quits.
			Save();
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
		}
	}

	public static class Resources
	{
		/// <summary>The game's Resources folder; by default the one copied beside the program.</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(TextAsset))
			{
				foreach (string ext in new[] { ".txt", ".json", ".bytes" })
				{
					string file = Path.Combine(root, path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = path };
				}
				return null;
			}
			if (systemTypeInstance == typeof(GameObject)) return EngineLoop.LoadPrefab(path);
			if (typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				GameObject prefab = EngineLoop.LoadPrefab(path);
				if (prefab != null) return prefab.GetComponent(systemTypeInstance);
				return EngineLoop.BuildAsset(() => new GameObject(path)).AddComponent(systemTypeInstance);
			}
			Object placeholder = (Object)Activator.CreateInstance(systemTypeInstance);
			placeholder.name = path;
			return placeholder;
		}

		public static void UnloadAsset(Object assetToUnload) { }

		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}
	}

	public sealed class WaitForSeconds
	{
		/// <summary>
		/// The seconds are ignored here; in Unity a coroutine that yields this waits that long in
		/// scaled time.
		/// </summary>
		public WaitForSeconds(float seconds) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
