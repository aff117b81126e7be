// Stand-in for PreviewLabs' PlayerPrefs: an int/float/string store kept in memory, read lazily from
// playerprefs.txt in Application.persistentDataPath and written back by Save. One entry a line:
// type letter (i, f, s), tab, key, tab, value, with \, tab, CR and LF escaped. The cache is dropped
// when the engine is reset (a new start re-reads the file) or persistentDataPath changes.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> cache;
		static string cachePath;

		static PlayerPrefs() { Engine.Cleared += () => cache = null; }

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, object> Data
		{
			get
			{
				string path = FilePath;
				if (cache != null && path == cachePath) return cache;
				cache = new Dictionary<string, object>();
				cachePath = path;
				if (!File.Exists(path)) return cache;
				foreach (string line in File.ReadAllLines(path))
				{
					string[] part = line.Split('\t');
					if (part.Length != 3) continue;
					string key = Unescape(part[1]), value = Unescape(part[2]);
					if (part[0] == "i" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) cache[key] = i;
					else if (part[0] == "f" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) cache[key] = f;
					else if (part[0] == "s") cache[key] = value;
				}
				return cache;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Data.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Data[key] = value; }
		public static void SetFloat(string key, float value) { Data[key] = value; }
		public static void SetString(string key, string value) { Data[key] = value ?? ""; }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { Data.Remove(key); }

		/// <summary>Forgets every key and removes the saved file too, so a wipe lasts without a Save.</summary>
		public static void DeleteAll()
		{
			Data.Clear();
			if (File.Exists(cachePath)) File.Delete(cachePath);
		}

		public static void Save()
		{
			Dictionary<string, object> data = Data;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in data)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t');
				sb.Append(Escape(System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture))).Append('\n');
			}
			File.WriteAllText(cachePath, sb.ToString());
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
