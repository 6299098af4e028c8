// Stand-in for Unity's UnityEngine.Object: fake null (a destroyed object == null and is false as a bool),
// names, instance ids, Destroy/DestroyImmediate, Instantiate (deep copy of a hierarchy), FindObject(s)OfType,
// DontDestroyOnLoad; plus the HideFlags enum.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int m_id = NewId();
		internal static int NewId() { return ++nextId; }
		internal bool m_destroyed;
		internal string m_name = "";

		public string name
		{
			get { var c = this as Component; return c != null && c.m_gameObject != null ? c.m_gameObject.m_name : m_name; }
			set { var c = this as Component; if (c != null && c.m_gameObject != null) c.m_gameObject.m_name = value; else m_name = value; }
		}
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return m_id; }

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return m_id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
		/// <summary>
		/// The allowDestroyingAssets flag is ignored in this stub, which destroys whatever it is
		/// given, while Unity refuses to destroy an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go) go.transform.root.gameObject.m_dontDestroy = true;
		}

		public static Object Instantiate(Object original) { return Serializer.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Serializer.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Serializer.Clone(original, null, null); }

		public static Object FindObjectOfType(Type type) { var all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			if (type == typeof(GameObject) || type == typeof(Object))
				foreach (var go in Engine.objects) if (go.live) found.Add(go);
			if (type != typeof(GameObject))
			{
				foreach (var go in Engine.objects)
					if (go.live) foreach (var c in go.m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) found.Add(c);
				// Matching assets are added too, unlike Unity, whose FindObjectsOfType returns no
				// assets.
				foreach (var o in Engine.assets) if (type.IsInstanceOfType(o) && !o.m_destroyed) found.Add(o);
			}
			var arr = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(arr);
			return arr;
		}
	}

	[Flags]
	public enum HideFlags
	{
		None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
		DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
	}
}
