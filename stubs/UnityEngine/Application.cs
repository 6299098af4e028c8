// Stand-in for Unity's Application (level loading through the levelLoader hook, paths, quit) and
// Resources (configs made from JSON data files, art placeholders, assets added by the host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, LinuxPlayer = 13, WiiU = 30, PS4 = 25, XboxOne = 27
	}

	public sealed class Application
	{
		// (levelName, additive): builds the level's objects; the host or a test sets it.
		public static Action<string, bool> levelLoader;
		public static string[] levelNames = new string[0];   // optional: the build's level list (LoadLevel(int), unknown names refused)
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin");
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isWebPlayer { get { return false; } }
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.BelowNormal;
		public static bool runInBackground;
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; private set; } = "";
		public static int loadedLevel { get; private set; }
		public static int levelCount { get { return levelNames.Length; } }
		public static bool isLoadingLevel { get { return pending.Count > 0 || Engine.loads.Count > 0; } }
		/// <summary>
		/// This stub gives a fixed string, while Unity reports the version of the engine that is
		/// actually running.
		/// </summary>
		public static string unityVersion { get { return "4.6.0f3"; } }

		static readonly List<KeyValuePair<string, bool>> pending = new List<KeyValuePair<string, bool>>();

		internal static void Reset()
		{
			levelLoader = null; levelNames = new string[0]; loadedLevelName = ""; loadedLevel = 0; pending.Clear();
			backgroundLoadingPriority = ThreadPriority.BelowNormal; runInBackground = false; targetFrameRate = -1;
		}

		static string Name(int index) { return index >= 0 && index < levelNames.Length ? levelNames[index] : index.ToString(); }

		// A load asked for during a frame happens at the end of that frame; outside a frame, at once.
		public static void LoadLevel(string name) { Queue(name, false); }
		public static void LoadLevel(int index) { Queue(Name(index), false); }
		public static void LoadLevelAdditive(string name) { Queue(name, true); }
		public static void LoadLevelAdditive(int index) { Queue(Name(index), true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Async(name, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return Async(Name(index), false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Async(name, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Async(Name(index), true); }

		static void Queue(string name, bool additive)
		{
			pending.Add(new KeyValuePair<string, bool>(name, additive));
			if (!Engine.inFrame) RunPendingLoads();
		}
		static AsyncOperation Async(string name, bool additive)
		{
			var op = new AsyncOperation { m_level = name, m_additive = additive, m_frame = Time.frameCount };
			Engine.loads.Add(op);
			return op;
		}
		internal static void RunPendingLoads()
		{
			while (pending.Count > 0)
			{
				var p = pending[0];
				pending.RemoveAt(0);
				DoLoad(p.Key, p.Value);
			}
		}
		internal static void DoLoad(string name, bool additive)
		{
			// When levelNames is empty, every name is accepted and loaded, unlike Unity, which
			// refuses any level missing from the build settings.
			if (levelNames.Length > 0 && Array.IndexOf(levelNames, name) < 0)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (var go in Engine.objects.ToArray())
					if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_dontDestroy
						&& (go.hideFlags & HideFlags.DontSave) != HideFlags.DontSave) Engine.DestroyNow(go);
				loadedLevelName = name;
				loadedLevel = Array.IndexOf(levelNames, name);
				Time.levelLoadTime = Time.time;
			}
			if (levelLoader == null) return;
			// As a scene load does: every object of the level exists before the first Awake.
			Engine.deferActivation = true;
			try { levelLoader(name, additive); }
			catch (Exception e) { Debug.LogException(e); }
			finally { Engine.deferActivation = false; }
			Engine.Refresh(Engine.objects.ToArray());
			foreach (var go in Engine.objects.ToArray())
				if (go.live) foreach (var c in go.m_components.ToArray()) Engine.Activate(c);
		}

		/// <summary>
		/// This stub only logs the address, while Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit()
		{
			// This stub only sends OnApplicationQuit to live behaviours and the program keeps
			// running, whereas a Unity player shuts down.
			foreach (var b in Engine.behaviours.ToArray())
				if (!b.m_destroyed) Engine.Send(b, "OnApplicationQuit", null, false);
		}
	}

	public sealed class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> added = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void Reset() { added.Clear(); cache.Clear(); }

		// An asset or prefab the host or a test provides for Resources.Load(path); a GameObject leaves the scene.
		public static void Add(string path, Object asset)
		{
			if (asset is GameObject || asset is Component) Engine.Prefab(asset);
			added[path] = asset;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			Object found;
			if (added.TryGetValue(path, out found))
			{
				if (type.IsInstanceOfType(found)) return found;
				var go = found as GameObject;
				return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
			}
			string key = path + "|" + type.FullName;
			if (cache.TryGetValue(key, out found) && found) return found;
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
			// Any other constructible type yields a new blank asset named after the path, and a
			// ScriptableObject is filled from a JSON file if one exists, whereas Unity's
			// Resources.Load gives null for a path with no asset.
			Object asset;
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				var so = ScriptableObject.Create(type);
				string file = Path.Combine(root, path + ".json");
				if (File.Exists(file))
				{
					using (var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
						Serializer.Fill(so, doc.RootElement);
				}
				Engine.Send(so, "Awake", null, false);
				Engine.Send(so, "OnEnable", null, false);
				asset = so;
			}
			else if (type.IsAbstract || type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
				| System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			else asset = (Object)Activator.CreateInstance(type, true);
			asset.name = Path.GetFileName(path);
			cache[key] = asset;
			return asset;
		}
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type type)
		{
			// Only assets added through Add are found, matched by path prefix; Unity loads every
			// asset under that path in the Resources folders.
			return added.Where(kv => kv.Key.StartsWith(path) && type.IsInstanceOfType(kv.Value)).Select(kv => kv.Value).ToArray();
		}
		/// <summary>
		/// The body is empty, so nothing is unloaded, while Unity frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object asset) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true, progress = 1f }; }
	}
}
