// Stand-in for Unity's GameObject: active flags, layer/tag/name, the component registry (Get/AddComponent),
// the legacy shortcut properties, SendMessage/BroadcastMessage and GameObject.Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true, m_inScene = true, m_wasLive, m_dontDestroy;
		/// <summary>
		/// Any int is accepted, whereas Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string can be assigned, whereas Unity throws for a tag not defined in the tag
		/// manager.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			m_name = name;
			m_transform = new Transform();
			Attach(m_transform);
			if (Engine.buildingPrefab) m_inScene = false;
			else Engine.objects.Add(this);
			m_wasLive = live && !Engine.deferActivation;
			foreach (var t in components) AddComponent(t);
		}

		internal bool live { get { return m_inScene && !m_destroyed && activeInHierarchy; } }
		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { var p = m_transform.m_parent; return m_activeSelf && (p == null || p.m_gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			Engine.Refresh(this);
		}
		public bool CompareTag(string t) { return tag == t; }

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Serializer.InitFields(c);
			Attach(c);
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			if (live) Engine.Activate(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			var t = Engine.FindType(className);
			if (t == null) { Debug.LogError("AddComponent: class '" + className + "' not found"); return null; }
			return AddComponent(t);
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in m_components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (var c in m_components)
				for (var t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
					if (t.Name == type) return c;
			return null;
		}
		public Component[] GetComponents(Type type) { return Typed(type, m_components.Where(type.IsInstanceOfType)); }
		public T[] GetComponents<T>() { return m_components.OfType<T>().ToArray(); }
		public Component GetComponentInChildren(Type type)
		{
			var all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var found = new List<Component>();
			Collect(this, type, includeInactive, found);
			return Typed(type, found);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).OfType<T>().ToArray(); }
		public Component GetComponentInParent(Type type)
		{
			for (var t = m_transform; t != null; t = t.m_parent)
				if (t.m_gameObject.activeInHierarchy) { var c = t.m_gameObject.GetComponent(type); if (c) return c; }
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		static void Collect(GameObject go, Type type, bool inactive, List<Component> found)
		{
			if (!inactive && !go.activeInHierarchy) return;
			foreach (var c in go.m_components) if (type.IsInstanceOfType(c)) found.Add(c);
			foreach (var ch in go.m_transform.m_children) Collect(ch.m_gameObject, type, inactive, found);
		}
		internal static Component[] Typed(Type type, IEnumerable<Component> items)
		{
			var list = items.ToList();
			if (!typeof(Component).IsAssignableFrom(type)) return list.ToArray();
			var arr = (Component[])Array.CreateInstance(type, list.Count);
			list.CopyTo(arr);
			return arr;
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var c in m_components.ToArray())
			{
				var b = c as MonoBehaviour;
				if (b != null && !b.m_destroyed) any |= Engine.Send(b, methodName, value, value != null);
			}
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		/// <summary>
		/// options is ignored: each level is sent with DontRequireReceiver, so nothing is logged
		/// when no component receives the message, unlike Unity under RequireReceiver.
		/// </summary>
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (var t = m_transform; t != null; t = t.m_parent) t.m_gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		/// <summary>
		/// options only passes down to children and never causes a log, so a broadcast with no
		/// receiver stays silent, unlike Unity under RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (var ch in m_transform.m_children.ToArray()) ch.m_gameObject.BroadcastMessage(methodName, value, options);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				bool rooted = name.StartsWith("/");
				var parts = name.Trim('/').Split('/');
				foreach (var go in Engine.objects)
				{
					if (!go.live || go.m_name != parts[0] || (rooted && go.m_transform.m_parent != null)) continue;
					var t = go.m_transform.Find(string.Join("/", parts, 1, parts.Length - 1));
					if (t != null && t.m_gameObject.live) return t.m_gameObject;
				}
				return null;
			}
			foreach (var go in Engine.objects) if (go.live && go.m_name == name) return go;
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (var go in Engine.objects) if (go.live && go.tag == tag) return go;
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array here, whereas Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(go => go.live && go.tag == tag).ToArray();
		}
	}
}
