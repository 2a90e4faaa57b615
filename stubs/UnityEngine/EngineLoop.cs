// Stand-in for Unity's player loop and scene manager. Its entry points (RegisterScene, RegisterPrefab,
// LoadScene, Step, Reset) are not Unity's: the console host calls them to do what the engine would do.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly List<GameObject> s_live = new List<GameObject>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> s_prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> s_builtPrefabs = new Dictionary<string, GameObject>();
		static int s_deferred;
		static string s_pendingScene;

		internal static bool buildingAsset;

		/// <summary>The scene loaded last.</summary>
		public static string sceneName { get; private set; }

		/// <summary>Set by Application.Quit; the host stops when it sees it.</summary>
		public static bool quitRequested { get; internal set; }

		public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

		public static void RegisterPrefab(string path, Func<GameObject> build) { s_prefabs[path] = build; s_builtPrefabs.Remove(path); }

		internal static GameObject LoadPrefab(string path)
		{
			GameObject prefab;
			if (s_builtPrefabs.TryGetValue(path, out prefab)) return prefab;
			Func<GameObject> build;
			if (!s_prefabs.TryGetValue(path, out build)) return null;
			prefab = BuildAsset(build);
			s_builtPrefabs[path] = prefab;
			return prefab;
		}

		/// <summary>Builds objects that stay out of the scene, as a prefab asset does.</summary>
		public static GameObject BuildAsset(Func<GameObject> build)
		{
			bool was = buildingAsset;
			buildingAsset = true;
			try { return build(); }
			finally { buildingAsset = was; }
		}

		/// <summary>Destroys every object and forgets the built prefabs; time, input and platform start over.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_live.ToArray())
				if (!go.m_destroyed && go.transform.parent == null) go.DestroyTree();
			s_live.Clear();
			s_builtPrefabs.Clear();
			s_pendingScene = null;
			sceneName = null;
			quitRequested = false;
			Time.Reset();
			Input.Reset();
		}

		/// <summary>Unloads the current scene (keeping DontDestroyOnLoad objects) and builds the named one.</summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!s_scenes.TryGetValue(name, out build)) { Debug.LogError("Scene not registered: " + name); return; }
			foreach (GameObject go in s_live.ToArray())
				if (!go.m_destroyed && go.transform.parent == null && !go.m_dontDestroy) go.DestroyTree();
			sceneName = name;
			List<GameObject> created = Deferred(build);
			foreach (GameObject go in created) Refresh(go);
		}

		internal static void RequestScene(string name) { s_pendingScene = name; }

		/// <summary>Runs build with Awake and OnEnable held back; returns the objects it made.</summary>
		internal static List<GameObject> Deferred(Action build)
		{
			int start = s_live.Count;
			s_deferred++;
			try { build(); }
			finally { s_deferred--; }
			return s_live.GetRange(start, s_live.Count - start);
		}

		/// <summary>One frame: Start for new scripts, Update, LateUpdate, then a requested scene load.</summary>
		public static void Step(float dt)
		{
			Time.Advance(dt);
			List<Behaviour> all = Behaviours();
			foreach (Behaviour b in all)
				if (b.m_on && !b.m_started && !b.m_destroyed)
				{
					b.m_started = true;
					Run(delegate { Messages.Invoke(b, "Start", null); });
				}
			foreach (Behaviour b in all)
				if (b.m_on && b.m_started && !b.m_destroyed)
				{
					if (b.m_update == null) b.m_update = Messages.Bind(b, "Update") ?? Messages.None;
					Run(b.m_update);
				}
			foreach (Behaviour b in all)
				if (b.m_on && b.m_started && !b.m_destroyed)
				{
					if (b.m_lateUpdate == null) b.m_lateUpdate = Messages.Bind(b, "LateUpdate") ?? Messages.None;
					Run(b.m_lateUpdate);
				}
			Input.EndFrame();
			if (s_pendingScene != null)
			{
				string name = s_pendingScene;
				s_pendingScene = null;
				LoadScene(name);
			}
		}

		/// <summary>An exception a script throws during a frame is logged, and the engine goes on.</summary>
		static void Run(Action call)
		{
			try { call(); }
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
			}
		}

		/// <summary>Sends a message with one argument to every script, as the engine does for OnApplicationPause.</summary>
		public static void Broadcast(string methodName, object value = null)
		{
			foreach (Behaviour b in Behaviours())
				if (b.m_on && !b.m_destroyed) Messages.Invoke(b, methodName, value);
		}

		static List<Behaviour> Behaviours()
		{
			List<Behaviour> all = new List<Behaviour>();
			foreach (GameObject go in s_live.ToArray())
				foreach (Component c in go.components)
					if (c is Behaviour b) all.Add(b);
			return all;
		}

		public static IEnumerable<GameObject> LiveObjects() { return s_live.ToArray(); }

		internal static void Register(GameObject go) { s_live.Add(go); }

		internal static void Unregister(GameObject go) { s_live.Remove(go); }

		/// <summary>Delivers Awake, OnEnable and OnDisable to the scripts under go as their state asks.</summary>
		internal static void Refresh(GameObject go)
		{
			if (s_deferred > 0 || go.isAsset || go.m_destroyed) return;
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.m_destroyed) continue;
				bool active = go.activeInHierarchy;
				if (active && !b.m_awoken)
				{
					b.m_awoken = true;
					Messages.Invoke(b, "Awake", null);
				}
				bool on = active && b.enabled && !b.m_destroyed;
				if (on && !b.m_on)
				{
					b.m_on = true;
					Messages.Invoke(b, "OnEnable", null);
				}
				else if (!on && b.m_on)
				{
					b.m_on = false;
					Messages.Invoke(b, "OnDisable", null);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		internal static void Shutdown(Behaviour b)
		{
			if (b.m_on)
			{
				b.m_on = false;
				Messages.Invoke(b, "OnDisable", null);
			}
			if (b.m_awoken) Messages.Invoke(b, "OnDestroy", null);
		}
	}

	/// <summary>Finds and calls script methods by name, as the engine's messages do.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> s_cache = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly Action None = delegate { };

		static MethodInfo Find(Type type, string name)
		{
			MethodInfo m;
			if (s_cache.TryGetValue((type, name), out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(Behaviour); t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.ContainsGenericParameters)
					{
						m = candidate;
						break;
					}
			s_cache[(type, name)] = m;
			return m;
		}

		internal static Action Bind(Behaviour b, string name)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null || m.GetParameters().Length != 0) return null;
			return (Action)Delegate.CreateDelegate(typeof(Action), b, m);
		}

		internal static void Invoke(Behaviour b, string name, object value)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
