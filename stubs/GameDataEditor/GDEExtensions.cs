// Stand-in for the GameDataEditor runtime's TryGet extensions: typed reads of a record's fields (as
// MiniJSON gives them) and of records by key. On a miss the out value is the type's default.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameDataEditor
{
	public static class GDEExtensions
	{
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;

		public static bool TryGetInt(this Dictionary<string, object> dict, string key, out int value) { return TryGet(dict, key, o => Convert.ToInt32(o, inv), out value); }
		public static bool TryGetFloat(this Dictionary<string, object> dict, string key, out float value) { return TryGet(dict, key, o => Convert.ToSingle(o, inv), out value); }
		public static bool TryGetBool(this Dictionary<string, object> dict, string key, out bool value) { return TryGet(dict, key, o => Convert.ToBoolean(o, inv), out value); }
		public static bool TryGetString(this Dictionary<string, object> dict, string key, out string value) { return TryGet(dict, key, o => Convert.ToString(o, inv), out value); }
		public static bool TryGetVector2(this Dictionary<string, object> dict, string key, out Vector2 value) { return TryGet(dict, key, o => (Vector2)ToVector(o), out value); }
		public static bool TryGetVector3(this Dictionary<string, object> dict, string key, out Vector3 value) { return TryGet(dict, key, o => (Vector3)ToVector(o), out value); }
		public static bool TryGetIntList(this Dictionary<string, object> dict, string key, out List<int> value) { return TryGet(dict, key, o => ToIntList(o), out value); }
		public static bool TryGetVector4List(this Dictionary<string, object> dict, string key, out List<Vector4> value) { return TryGet(dict, key, o => ((List<object>)o).ConvertAll(ToVector), out value); }
		public static bool TryGetCustomList<T>(this Dictionary<string, object> dict, string key, out List<T> value) where T : IGDEData, new() { return TryGet(dict, key, o => Records<T>(o), out value); }

		/// <summary>Builds the record stored under key (a record dictionary) as a T bound to that key.</summary>
		public static bool TryGetCustom<TKey, TValue, T>(this Dictionary<TKey, TValue> dict, TKey key, out T value) where T : IGDEData, new()
		{
			value = default(T);
			if (dict == null || key == null || !dict.TryGetValue(key, out TValue o) || !(o is Dictionary<string, object> record)) return false;
			value = new T();
			value.LoadFromDict(key.ToString(), record);
			return true;
		}

		static bool TryGet<T>(Dictionary<string, object> dict, string key, Func<object, T> convert, out T value)
		{
			value = default(T);
			if (dict == null || key == null || !dict.TryGetValue(key, out object o) || o == null) return false;
			try { value = convert(o); return true; }
			catch (Exception) { return false; }
		}

		/// <summary>A vector stored as {"x":..,"y":..,"z":..,"w":..}; missing parts are 0.</summary>
		internal static Vector4 ToVector(object o)
		{
			Dictionary<string, object> d = (Dictionary<string, object>)o;
			Func<string, float> part = k => d.TryGetValue(k, out object v) ? Convert.ToSingle(v, inv) : 0f;
			return new Vector4(part("x"), part("y"), part("z"), part("w"));
		}

		internal static List<int> ToIntList(object o) { return ((List<object>)o).ConvertAll(x => Convert.ToInt32(x, inv)); }

		/// <summary>The records named by a list of record keys; keys without a record are skipped.</summary>
		internal static List<T> Records<T>(object keys) where T : IGDEData, new()
		{
			List<T> list = new List<T>();
			foreach (object k in (List<object>)keys)
				if (GDEDataManager.DataDictionary.TryGetCustom(k as string, out T item)) list.Add(item);
			return list;
		}
	}
}
