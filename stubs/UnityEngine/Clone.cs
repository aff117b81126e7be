// Part of the Unity stand-in: Instantiate's copy of a GameObject hierarchy and the serializer's rules.
// A clone gets the serialized field values of the original (public or [SerializeField]; every field of
// the stand-in's own components); references that point inside the copied hierarchy are pointed at the
// copies; arrays, lists and [Serializable] classes are copied by value, as Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialization
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly stubs = typeof(Object).Assembly;

		/// <summary>The fields Unity would serialize on that type (all fields of a stand-in class).</summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			if (cache.TryGetValue(type, out FieldInfo[] found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly) continue;
					// [NonSerialized] is not checked, so a public field carrying it is still
					// copied to a clone here, while Unity leaves such a field at the value the
					// clone's own constructor gives it.
					if (t.Assembly == stubs || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						if (t.Assembly == stubs || Serializable(f.FieldType)) list.Add(f);
				}
			return cache[type] = list.ToArray();
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// An array or list whose element is itself an array or list (int[][], List<List<int>>)
			// passes here, unlike Unity, which does not serialize a container of containers.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !t.IsArray) return false;
			return t.IsValueType && t.Assembly == stubs || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType;
		}

		static bool ByValueClass(Type t) { return !t.IsValueType && t != typeof(string) && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(t); }

		/// <summary>Fills null serialized arrays, lists and [Serializable] class fields with empty instances.</summary>
		internal static void FillDefaults(object obj)
		{
			if (obj.GetType().Assembly == stubs) return;
			foreach (FieldInfo f in SerializedFields(obj.GetType()))
			{
				if (f.GetValue(obj) != null) continue;
				Type t = f.FieldType;
				if (t.IsArray) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(t));
				else if (ByValueClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					object v = Activator.CreateInstance(t);
					f.SetValue(obj, v);
					// Nested [Serializable] classes are filled to any depth here, unlike Unity,
					// which stops serializing after ten levels of nesting.
					if (v.GetType().Assembly != stubs) FillDefaults(v);
				}
			}
		}

		/// <summary>Copies one serialized value, pointing Unity objects through the map.</summary>
		internal static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			if (value is Object o) return o != null && map.TryGetValue(o, out Object m) ? m : value;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && t.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (t.IsValueType || value is Delegate || !(t.Assembly == stubs || ByValueClass(t))) return value;
			object clone = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(value, clone, map);
			return clone;
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}
	}

	internal static class Clone
	{
		internal static Object Copy(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object plain = (Object)Activator.CreateInstance(original.GetType());
				Serialization.CopyFields(original, plain, new Dictionary<Object, Object>());
				plain.name = original.name + "(Clone)";
				return plain;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Engine.Deferred(() =>
			{
				GameObject root = Build(source, map);
				root.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map.ToArray())
					if (pair.Key is Component c && !(c is Transform)) Serialization.CopyFields(c, pair.Value, map);
				if (parent != null) root.transform.SetParent(parent, false);
				if (position.HasValue) root.transform.position = position.Value;
				if (rotation.HasValue) root.transform.rotation = rotation.Value;
				foreach (KeyValuePair<Object, Object> pair in map.ToArray())
					if (pair.Value is Component c) Engine.ComponentAdded(c);
				return root;
			});
			return original is GameObject ? copy : map[original];
		}

		static GameObject Build(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, source.activeSelf) { layer = source.layer, tag = source.tag, isStatic = source.isStatic };
			map[source] = go;
			foreach (Component c in source.components)
			{
				if (c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				if (cc is Behaviour b) b.enabledFlag = ((Behaviour)c).enabledFlag;
				go.Attach(cc);
				map[c] = cc;
			}
			Transform st = source.transform, t = go.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (st is RectTransform sr && t is RectTransform r) { r.anchorMin = sr.anchorMin; r.anchorMax = sr.anchorMax; r.pivot = sr.pivot; r.sizeDelta = sr.sizeDelta; }
			foreach (Transform child in st.children)
			{
				GameObject cgo = Build(child.gameObject, map);
				cgo.transform.parentT = t;
				t.children.Add(cgo.transform);
			}
			return go;
		}
	}
}
