// Stand-in for Unity's small engine services: Debug (to Engine.log), PlayerPrefs (in memory), Screen and
// Resolution, QualitySettings, RenderSettings; the script attributes; SendMessageOptions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Debug
	{
		/// <summary>
		/// Always false in this stub, whereas Unity reports true in the editor and in development
		/// builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		/// <summary>
		/// The context argument is ignored here, whereas Unity uses it to highlight that object
		/// when the console message is selected in the editor.
		/// </summary>
		static void Write(string kind, object message, Object context)
		{
			var log = Engine.log;
			if (log != null) log(kind + (message == null ? "Null" : message.ToString()));
		}
		public static void Log(object message) { Write("", message, null); }
		public static void Log(object message, Object context) { Write("", message, context); }
		public static void LogWarning(object message) { Write("Warning: ", message, null); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message, context); }
		public static void LogError(object message) { Write("Error: ", message, null); }
		public static void LogError(object message, Object context) { Write("Error: ", message, context); }
		public static void LogException(Exception exception) { Write("Exception: ", exception, null); }
		public static void LogException(Exception exception, Object context) { Write("Exception: ", exception, context); }
		/// <summary>
		/// The DrawLine and DrawRay overloads have empty bodies in this stub, whereas Unity draws
		/// these lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
		/// <summary>
		/// Only writes a log line, whereas Unity pauses the editor.
		/// </summary>
		public static void Break() { Write("", "Debug.Break", null); }
	}

	public sealed class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this dictionary while the process runs, and Save does nothing,
		/// whereas Unity stores preferences on disk across runs.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void Save() { }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public sealed class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; }
		public static bool lockCursor { get; set; }
		/// <summary>
		/// Fixed at 96 in this stub, whereas Unity reports the display's actual DPI.
		/// </summary>
		public static float dpi { get { return 96f; } }
		public static Resolution[] resolutions
		{
			get
			{
				// A fixed list, and currentResolution is a fixed 1920 x 1080 at 60 Hz, whereas
				// Unity reports what the monitor supports.
				return new[] { Res(800, 600), Res(1024, 768), Res(1280, 720), Res(1280, 800), Res(1366, 768), Res(1600, 900), Res(1920, 1080) };
			}
		}
		public static Resolution currentResolution { get { return Res(1920, 1080); } }
		static Resolution Res(int w, int h) { return new Resolution { width = w, height = h, refreshRate = 60 }; }
		/// <summary>
		/// Width and height change at once, and the overload below ignores preferredRefreshRate,
		/// whereas Unity applies a resolution switch when the current frame ends and uses the
		/// requested refresh rate.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
		public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) { SetResolution(w, h, full); }
		internal static void Reset() { width = 1280; height = 720; fullScreen = false; showCursor = true; lockCursor = false; }
		static Screen() { Reset(); }
	}

	public sealed class QualitySettings
	{
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int pixelLightCount, vSyncCount, antiAliasing, maxQueuedFrames;
		static int level;
		public static int GetQualityLevel() { return level; }
		/// <summary>
		/// These overloads only store the index, and the second ignores applyExpensiveChanges, so
		/// pixelLightCount and the other fields keep their values, whereas Unity applies the chosen
		/// level's settings.
		/// </summary>
		public static void SetQualityLevel(int index) { level = index; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
		internal static void Reset() { pixelLightCount = 4; vSyncCount = 1; antiAliasing = 0; maxQueuedFrames = 2; level = 5; }
		static QualitySettings() { Reset(); }
	}

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public sealed class RenderSettings
	{
		public static Color ambientLight, fogColor;
		public static bool fog;
		public static FogMode fogMode;
		public static float fogDensity, fogStartDistance, fogEndDistance;
		internal static void Reset()
		{
			ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			fog = false; fogMode = FogMode.ExponentialSquared; fogDensity = 0.01f; fogStartDistance = 0f; fogEndDistance = 300f;
		}
		static RenderSettings() { Reset(); }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
		{
			m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3;
		}
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public abstract class PropertyAttribute : Attribute { }
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public readonly string menuItem;
		public ContextMenu(string name) { menuItem = name; }
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute
	{
		public readonly string oldName;
		public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
	}
}
