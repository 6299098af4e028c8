// Stand-in for Unity's player loop (the engine's native part): the object registry, message dispatch by
// reflection (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, ...), coroutines,
// Invoke*, the Destroy queue and level loading; driven from outside by Engine.Frame (host/tests). Also Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float frameDelta = 1f / 60f;
		public static Action<string> log;
		// The project's script execution order: among the objects that come alive together, a class of a lower
		// number has its Awake, OnEnable and Start first (a class not named: 0).
		public static Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> assets = new List<Object>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();
		static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static bool buildingPrefab, inFrame, deferActivation;

		internal class Invocation { public MonoBehaviour owner; public string method; public float time, rate; }

		// As Unity's player does, an exception that another thread (a file callback, a worker) leaves unhandled is
		// logged and the program goes on.
		static Engine()
		{
			System.Runtime.ExceptionServices.ExceptionHandling.SetUnhandledExceptionHandler(e => { Debug.LogException(e); return true; });
		}

		// Fresh engine state: every object gone without messages, clocks at 0, input and settings at defaults.
		public static void Reset()
		{
			foreach (var go in objects) { go.m_destroyed = true; foreach (var c in go.m_components) c.m_destroyed = true; }
			foreach (var o in assets) o.m_destroyed = true;
			objects.Clear(); assets.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); loads.Clear(); destroyQueue.Clear();
			buildingPrefab = inFrame = deferActivation = false;
			frameDelta = 1f / 60f;
			executionOrder.Clear();
			Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Screen.Reset(); QualitySettings.Reset(); RenderSettings.Reset();
			Physics.Reset(); Resources.Reset(); Application.Reset();
			Random.seed = 0; AudioListener.volume = 1f; AudioListener.pause = false;
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void Seconds(float s)
		{
			float end = Time.realtimeSinceStartup + s - 1e-5f;
			do Frame(); while (Time.realtimeSinceStartup < end);
		}

		// A GameObject outside the scene (a prefab asset): no messages, not found; Instantiate brings copies to life.
		public static GameObject Prefab(string name, params Type[] components)
		{
			buildingPrefab = true;
			try { return new GameObject(name, components); }
			finally { buildingPrefab = false; }
		}
		public static T Prefab<T>(T obj) where T : Object
		{
			var go = obj as GameObject ?? (obj as Component).gameObject;
			LeaveScene(go);
			return obj;
		}
		internal static void LeaveScene(GameObject go)
		{
			if (go.m_wasLive) { go.m_wasLive = false; foreach (var c in go.m_components.ToArray()) Deactivate(c); }
			go.m_inScene = false;
			objects.Remove(go);
			foreach (Transform c in go.m_transform.m_children) LeaveScene(c.m_gameObject);
		}

		public static void Frame()
		{
			inFrame = true;
			Input.NextFrame();
			Time.BeginFrame(frameDelta);
			foreach (var op in loads.ToArray())
			{
				if (op.m_frame >= Time.frameCount) continue;
				if (!op.allowSceneActivation) { op.progress = 0.9f; continue; }
				loads.Remove(op);
				Application.DoLoad(op.m_level, op.m_additive);
				op.progress = 1f; op.m_done = true;
			}
			for (int i = 0; i < behaviours.Count; i++)
			{
				var b = behaviours[i];
				if (b.m_started || !b.m_onEnabled || b.m_destroyed) continue;
				b.m_started = true;
				Send(b, "Start", null, false);
			}
			// Nothing caps how many fixed steps one frame runs here. A long frameDelta replays
			// every missed step, where Unity stops catching up at Time.maximumDeltaTime.
			while (Time.fixedDeltaTime > 0 && Time.fixedTime + Time.fixedDeltaTime <= Time.frameTime + 1e-5f)
			{
				Time.BeginFixed();
				Pass("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Resume(c => c.mode == Coroutine.Mode.Fixed);
				Time.EndFixed();
			}
			Pass("Update");
			Resume(c => c.Ready());
			foreach (var inv in invokes.ToArray())
			{
				if (inv.time > Time.time || !invokes.Contains(inv)) continue;
				if (inv.rate >= 0) inv.time += Math.Max(inv.rate, 1e-4f); else invokes.Remove(inv);
				if (inv.owner.m_destroyed) { invokes.Remove(inv); continue; }
				CallMethod(inv.owner, inv.method, null, false);
			}
			foreach (var go in objects.ToArray())
			{
				if (!go.live) continue;
				foreach (var c in go.m_components.ToArray())
				{
					var bh = c as Behaviour;
					if (c.m_destroyed || (bh != null && !bh.m_enabled)) continue;
					try { c.EngineUpdate(Time.deltaTime); } catch (Exception e) { Debug.LogException(e); }
				}
			}
			Pass("LateUpdate");
			// No rendering or GUI pass runs before this resume, whereas Unity resumes end-of-frame
			// waiters only after the frame has been rendered and OnGUI has run.
			Resume(c => c.mode == Coroutine.Mode.EndOfFrame);
			for (int i = 0; i < destroyQueue.Count; i++)
			{
				if (destroyQueue[i].Value > Time.time) continue;
				var o = destroyQueue[i].Key;
				destroyQueue.RemoveAt(i--);
				DestroyNow(o);
			}
			inFrame = false;
			Application.RunPendingLoads();
			objects.RemoveAll(g => g.m_destroyed);
			behaviours.RemoveAll(b => b.m_destroyed);
		}

		static void Pass(string message)
		{
			foreach (var b in behaviours.ToArray())
				if (b.m_started && b.m_onEnabled && !b.m_destroyed) Send(b, message, null, false);
		}

		// ---- activation ----
		internal static void Refresh(params GameObject[] gos)
		{
			if (deferActivation) return;
			var woken = new List<Component>();
			foreach (var go in gos) Refresh(go, woken);
			foreach (var c in woken.OrderBy(Order).ToArray())
				if (c.m_gameObject.live) Activate(c);
		}
		// Deactivates what went out of the hierarchy; gathers the components of what came alive.
		static void Refresh(GameObject go, List<Component> woken)
		{
			bool now = go.live;
			if (now != go.m_wasLive)
			{
				go.m_wasLive = now;
				if (now) woken.AddRange(go.m_components);
				else foreach (var c in go.m_components.ToArray())
				{
					if (go.live) break;
					Deactivate(c);
				}
			}
			foreach (var ch in go.m_transform.m_children.ToArray()) Refresh(ch.m_gameObject, woken);
		}
		static int Order(Component c)
		{
			int order;
			return executionOrder.TryGetValue(c.GetType(), out order) ? order : 0;
		}
		internal static void Activate(Component c)
		{
			var b = c as MonoBehaviour;
			if (b == null || b.m_destroyed || deferActivation) return;
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				behaviours.Add(b);
				Send(b, "Awake", null, false);
			}
			if (b.m_enabled && !b.m_onEnabled && !b.m_destroyed && b.m_gameObject.live)
			{
				b.m_onEnabled = true;
				Send(b, "OnEnable", null, false);
			}
		}
		internal static void Deactivate(Component c)
		{
			var b = c as MonoBehaviour;
			if (b == null) return;
			b.StopAllCoroutines();
			if (!b.m_onEnabled) return;
			b.m_onEnabled = false;
			Send(b, "OnDisable", null, false);
		}
		internal static void EnabledChanged(Behaviour bh)
		{
			var b = bh as MonoBehaviour;
			if (b == null || !b.m_awoken || b.m_destroyed || !b.m_gameObject.live) return;
			if (b.m_enabled && !b.m_onEnabled) { b.m_onEnabled = true; Send(b, "OnEnable", null, false); }
			else if (!b.m_enabled && b.m_onEnabled) { b.m_onEnabled = false; Send(b, "OnDisable", null, false); }
		}

		// ---- destruction ----
		internal static void QueueDestroy(Object o, float t)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}
		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			var go = o as GameObject;
			var comp = o as Component;
			if (go != null)
			{
				var all = new List<GameObject>();
				Subtree(go, all);
				foreach (var g in all)
					if (g.m_wasLive) { g.m_wasLive = false; foreach (var c in g.m_components.ToArray()) Deactivate(c); }
				foreach (var g in all)
					foreach (var c in g.m_components.ToArray())
						if (c is MonoBehaviour && ((MonoBehaviour)c).m_awoken && !c.m_destroyed) Send(c, "OnDestroy", null, false);
				foreach (var g in all)
				{
					g.m_destroyed = true;
					foreach (var c in g.m_components) { c.m_destroyed = true; StopOwned(c); }
				}
				var p = go.m_transform.m_parent;
				if (p != null) p.m_children.Remove(go.m_transform);
			}
			else if (comp is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (comp != null)
			{
				if (comp.m_gameObject.live) Deactivate(comp);
				if (comp is MonoBehaviour && ((MonoBehaviour)comp).m_awoken) Send(comp, "OnDestroy", null, false);
				comp.m_destroyed = true;
				comp.m_gameObject.m_components.Remove(comp);
				StopOwned(comp);
			}
			else
			{
				o.m_destroyed = true;
				assets.Remove(o);
			}
		}
		static void StopOwned(Component c)
		{
			var b = c as MonoBehaviour;
			if (b == null) return;
			b.StopAllCoroutines();
			b.CancelInvoke();
		}
		internal static void Subtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (var c in go.m_transform.m_children) Subtree(c.m_gameObject, into);
		}

		// ---- messages ----
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();
		static MethodInfo[] Methods(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
			return methodCache[key] = list.ToArray();
		}

		// Calls the method `name` (no parameter, or one taking `arg`); an IEnumerator result runs as a coroutine.
		internal static bool Send(Object target, string name, object arg, bool hasArg)
		{
			var ms = Methods(target.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo pick = null;
			if (hasArg) pick = ms.FirstOrDefault(m => m.GetParameters().Length == 1 && Accepts(m.GetParameters()[0].ParameterType, arg));
			if (pick == null) pick = ms.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (pick == null) return false;
			try
			{
				var r = pick.Invoke(target, pick.GetParameters().Length == 1 ? new[] { arg } : null);
				var e = r as IEnumerator;
				var mb = target as MonoBehaviour;
				if (e != null && mb != null) StartCoroutine(mb, e, name);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			return true;
		}
		static bool Accepts(Type t, object arg) { return arg == null ? !t.IsValueType : t.IsInstanceOfType(arg); }

		// Calls a method by name and gives back its result (StartCoroutine(string), Invoke).
		internal static object CallMethod(Object target, string name, object arg, bool hasArg)
		{
			var ms = Methods(target.GetType(), name);
			var m = ms.FirstOrDefault(x => x.GetParameters().Length == (hasArg ? 1 : 0)) ?? ms.FirstOrDefault();
			if (m == null) { Debug.LogError("Trying to call method " + target.GetType().Name + "." + name + " which does not exist."); return null; }
			try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
		}

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			Type t;
			if (typeCache.TryGetValue(name, out t)) return t;
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				t = types.FirstOrDefault(x => x.FullName == name) ?? types.FirstOrDefault(x => x.Name == name && !x.IsNested);
				if (t != null) break;
			}
			return typeCache[name] = t;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (owner.m_destroyed || !owner.m_gameObject.live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(c);
			c.Step();
			return c;
		}
		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			foreach (var c in coroutines.ToArray()) if (which(c)) { c.done = true; coroutines.Remove(c); }
		}
		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (var c in coroutines.ToArray())
				if (!c.done && !c.running && ready(c)) c.Step();
		}
	}

	public sealed class Time
	{
		internal static float frameTime, frameDelta, fixedTimeNow, levelLoadTime, realTime, unscaledDelta;
		static bool inFixed;
		static float m_timeScale = 1f, m_fixedDeltaTime = 0.02f;

		public static float time { get { return inFixed ? fixedTimeNow : frameTime; } }
		public static float deltaTime { get { return inFixed ? m_fixedDeltaTime : frameDelta; } }
		public static float fixedTime { get { return fixedTimeNow; } }
		public static float fixedDeltaTime { get { return m_fixedDeltaTime; } set { m_fixedDeltaTime = value; } }
		public static float timeScale { get { return m_timeScale; } set { m_timeScale = value; } }
		/// <summary>
		/// Advances only by whole frame steps of Engine.frameDelta and reads no wall clock, whereas
		/// Unity's value keeps counting real time even within a frame.
		/// </summary>
		public static float realtimeSinceStartup { get { return realTime; } }
		public static float unscaledDeltaTime { get { return unscaledDelta; } }
		public static float unscaledTime { get { return realTime; } }
		/// <summary>
		/// Unity smooths this over recent frames, but here it is just the current frame's scaled
		/// delta.
		/// </summary>
		public static float smoothDeltaTime { get { return frameDelta; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static int frameCount { get; private set; }
		/// <summary>
		/// Stored only: time still steps by Engine.frameDelta, whereas Unity steps time by
		/// 1/captureFramerate when this is set.
		/// </summary>
		public static int captureFramerate { get; set; }

		internal static void Reset()
		{
			frameTime = frameDelta = fixedTimeNow = levelLoadTime = realTime = unscaledDelta = 0f;
			inFixed = false; m_timeScale = 1f; m_fixedDeltaTime = 0.02f; frameCount = 0;
		}
		internal static void BeginFrame(float delta)
		{
			frameCount++;
			unscaledDelta = delta;
			frameDelta = delta * m_timeScale;
			frameTime += frameDelta;
			realTime += delta;
		}
		internal static void BeginFixed() { fixedTimeNow += m_fixedDeltaTime; inFixed = true; }
		internal static void EndFixed() { inFixed = false; }
	}
}
