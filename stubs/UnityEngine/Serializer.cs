// Stand-in for Unity's serializer as the engine applies it: which fields are serialized, the "never null"
// rule for new objects, Instantiate's deep copy with references remapped, and filling objects from JSON data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Serializer
	{
		static readonly Assembly engine = typeof(Object).Assembly;
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		static bool IsEngine(Type t) { return t.Assembly == engine; }

		// Serialized fields of a game type (public or [SerializeField], not static/readonly/[NonSerialized]),
		// or every field of an engine-defined type; engine base classes (Object, Component, ...) are left out.
		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] found;
			if (fieldCache.TryGetValue(type, out found)) return found;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Transform); t = t.BaseType)
			{
				if (t.Assembly == typeof(object).Assembly) break;
				foreach (var f in t.GetFields(Declared))
				{
					if (IsEngine(t) ? !t.IsValueType || f.IsPublic : IsSerialized(f)) list.Add(f);
				}
			}
			return fieldCache[type] = list.ToArray();
		}
		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			return SerializableType(f.FieldType, 0);
		}
		static bool SerializableType(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (depth == 0 && t.IsArray && t.GetArrayRank() == 1) return SerializableType(t.GetElementType(), 1);
			if (depth == 0 && IsList(t)) return SerializableType(t.GetGenericArguments()[0], 1);
			if (IsEngine(t)) return true;
			return SerializableClass(t) || (t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly);
		}
		static bool SerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t);
		}
		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static object New(Type t)
		{
			var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			var o = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
			var uo = o as Object;
			if (uo != null && uo.m_id == 0) { uo.m_id = Object.NewId(); uo.m_name = ""; }
			return o;
		}

		// Unity's rule for a newly made object: serializable class fields are never null, strings are "",
		// lists and arrays are empty.
		internal static void InitFields(object o) { InitFields(o, 0); }
		static void InitFields(object o, int depth)
		{
			if (depth > 7 || IsEngine(o.GetType())) return;
			foreach (var f in Fields(o.GetType()))
			{
				var v = f.GetValue(o);
				var t = f.FieldType;
				if (v == null)
				{
					if (t == typeof(string)) v = "";
					else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
					else if (IsList(t)) v = New(t);
					else if (SerializableClass(t)) v = New(t);
					else continue;
					f.SetValue(o, v);
				}
				if (SerializableClass(v.GetType())) InitFields(v, depth + 1);
			}
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var srcGo = original as GameObject ?? (original is Component ? ((Component)original).m_gameObject : null);
			if (srcGo == null)
			{
				var copy = (Object)New(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.m_name = original.m_name + "(Clone)";
				if (copy is ScriptableObject) Engine.assets.Add(copy);
				return copy;
			}
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root;
			Engine.buildingPrefab = true;
			try { root = CreateTree(srcGo, null, map, pairs); }
			finally { Engine.buildingPrefab = false; }
			foreach (var p in pairs)
			{
				CopyFields(p.Key, p.Value, map);
				var b = p.Key as Behaviour;
				if (b != null) ((Behaviour)p.Value).m_enabled = b.m_enabled;
			}
			root.m_name = srcGo.m_name + "(Clone)";
			root.m_transform.position = position ?? srcGo.m_transform.position;
			root.m_transform.rotation = rotation ?? srcGo.m_transform.rotation;
			var all = new List<GameObject>();
			Engine.Subtree(root, all);
			foreach (var g in all) { g.m_inScene = true; Engine.objects.Add(g); }
			Engine.Refresh(root);
			return (Object)map[original];
		}

		static GameObject CreateTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.m_name);
			map[src] = go;
			map[src.m_transform] = go.m_transform;
			go.m_activeSelf = src.m_activeSelf;
			go.layer = src.layer; go.tag = src.tag; go.hideFlags = src.hideFlags;
			var t = go.m_transform;
			t.localPosition = src.m_transform.localPosition;
			t.localRotation = src.m_transform.localRotation;
			t.localScale = src.m_transform.localScale;
			if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
			foreach (var c in src.m_components)
			{
				if (c is Transform) continue;
				var copy = (Component)New(c.GetType());
				go.Attach(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (var ch in src.m_transform.m_children) CreateTree(ch.m_gameObject, t, map, pairs);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map));
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			var o = v as Object;
			object c;
			if (o != null) return map.TryGetValue(o, out c) ? c : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal || v is Delegate || v is Type) return v;
			if (t.IsValueType)
			{
				if (IsEngine(t) || Fields(t).Length == 0) return v;
				var boxed = RuntimeHelpers.GetUninitializedObject(t);
				foreach (var f in t.GetFields(Declared)) f.SetValue(boxed, Copy(f.GetValue(v), map));
				return boxed;
			}
			// Repeated references and cycles map to one copy, so plain objects shared by several
			// fields stay shared in the clone; Unity's serializer stores [Serializable] class
			// instances inline, so after Instantiate each such field gets its own copy.
			if (map.TryGetValue(v, out c)) return c;
			if (t.IsArray)
			{
				var src = (Array)v;
				var arr = Array.CreateInstance(t.GetElementType(), src.Length);
				map[v] = arr;
				for (int i = 0; i < src.Length; i++) arr.SetValue(Copy(src.GetValue(i), map), i);
				return arr;
			}
			if (IsList(t))
			{
				var list = (IList)New(t);
				map[v] = list;
				foreach (var x in (IList)v) list.Add(Copy(x, map));
				return list;
			}
			if (v is IDictionary && t.GetConstructor(Type.EmptyTypes) != null)
			{
				var d = (IDictionary)Activator.CreateInstance(t);
				map[v] = d;
				foreach (DictionaryEntry e in (IDictionary)v) d[Copy(e.Key, map)] = Copy(e.Value, map);
				return d;
			}
			if (IsEngine(t) || SerializableClass(t))
			{
				// The copy keeps the value's runtime type and that type's fields, while Unity
				// serializes a [Serializable] class field as its declared type, so a derived
				// instance there loses its derived type and data.
				var copy = IsEngine(t) ? RuntimeHelpers.GetUninitializedObject(t) : New(t);
				map[v] = copy;
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}

		// ---- JSON data (Resources) ----
		internal static void Fill(object target, JsonElement json)
		{
			var fields = Fields(target.GetType());
			foreach (var p in json.EnumerateObject())
			{
				var f = fields.FirstOrDefault(x => x.Name == p.Name);
				if (f != null) { f.SetValue(target, Convert(p.Value, f.FieldType, f.GetValue(target))); continue; }
				var prop = IsEngine(target.GetType()) ? target.GetType().GetProperty(p.Name) : null;
				if (prop != null && prop.CanWrite) prop.SetValue(target, Convert(p.Value, prop.PropertyType, prop.GetValue(target)));
			}
		}

		static object Convert(JsonElement e, Type t, object existing)
		{
			if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? existing : (SerializableClass(t) || t == typeof(string) ? existing : null);
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
			if (t.IsEnum)
				return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
			if (t.IsPrimitive)
			{
				var num = e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), CultureInfo.InvariantCulture) : e.GetDouble();
				return System.Convert.ChangeType(num, t, CultureInfo.InvariantCulture);
			}
			if (typeof(Object).IsAssignableFrom(t))
				return e.ValueKind == JsonValueKind.String ? Resources.Load(e.GetString(), t) : null;
			if (t.IsArray)
			{
				var items = e.EnumerateArray().ToList();
				var arr = Array.CreateInstance(t.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) arr.SetValue(Convert(items[i], t.GetElementType(), null), i);
				return arr;
			}
			if (IsList(t))
			{
				var list = (IList)New(t);
				foreach (var x in e.EnumerateArray()) list.Add(Convert(x, t.GetGenericArguments()[0], null));
				return list;
			}
			if (e.ValueKind != JsonValueKind.Object) return existing;
			var target = existing ?? New(t);
			if (existing == null) InitFields(target);
			Fill(target, e);
			return target;
		}
	}
}
