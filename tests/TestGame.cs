using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

namespace Game.Tests
{
	/// <summary>Starts the game as the host does, on a fresh save folder, and runs host commands.</summary>
	static class TestGame
	{
		public static string Start()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Restart(dir);
			return dir;
		}

		/// <summary>
		/// A start past the tutorial, saved as the game saves it (TutorialState NONE, IsTutorial 0, today's reward
		/// claimed now), on a save also holding those values (ints, else strings); returns what its first 3 s printed.
		/// </summary>
		public static string StartPlayed(params (string key, object value)[] saved)
		{
			string dir = Start();
			PlayerPrefs.SetInt("IsTutorial", 0);
			PlayerPrefs.SetInt("TutorialState", (int)TutorialState.NONE);
			saved = saved.Prepend(ClaimedHoursAgo(0)).ToArray();
			foreach ((string key, object value) in saved)
				if (value is int i) PlayerPrefs.SetInt(key, i); else PlayerPrefs.SetString(key, value.ToString());
			PlayerPrefs.Save();
			Restart(dir);
			return Run("wait 3");
		}

		/// <summary>The saved time of the last daily claim, that many hours ago, written as GameManager writes it.</summary>
		public static (string, object) ClaimedHoursAgo(double hours) { return ("DailyRewardTimestamp", DateTime.Now.AddHours(-hours).ToString("s")); }

		/// <summary>Command lines from single lines and arrays of them.</summary>
		public static string[] Lines(params object[] parts) { return parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray(); }

		/// <summary>n taps, each followed by that command when one is given.</summary>
		public static string[] Taps(int n, string between = null) { return Enumerable.Repeat(between == null ? new[] { "tap" } : new[] { "tap", between }, n).SelectMany(t => t).ToArray(); }

		/// <summary>A new start of the program on that save folder (else the last one): the game's statics begin anew, as in a new process.</summary>
		public static void Restart(string dir = null)
		{
			dir ??= Environment.GetEnvironmentVariable("GAME_DATA_PATH");
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
			FreshStatics();
			Host.Program.Start();
		}

		/// <summary>
		/// The game's mutable statics as a new process has them: flags, singletons, delegates and
		/// objects dropped, static lists and maps emptied (strings and arrays keep their initial values).
		/// </summary>
		static void FreshStatics()
		{
			foreach (Type type in typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsInitOnly) continue;
					Type t = f.FieldType;
					if (f.GetValue(null) is System.Collections.IList list && !t.IsArray) list.Clear();
					else if (f.GetValue(null) is System.Collections.IDictionary map) map.Clear();
					else if (t == typeof(bool) || typeof(Delegate).IsAssignableFrom(t) || typeof(UnityEngine.Object).IsAssignableFrom(t) || t.IsClass && t.Assembly == type.Assembly) f.SetValue(null, t.IsValueType ? Activator.CreateInstance(t) : null);
				}
		}

		/// <summary>Runs host command lines; returns what they printed.</summary>
		public static string Run(params string[] lines)
		{
			StringWriter output = new StringWriter();
			TextWriter log = Debug.output;
			Debug.output = output;
			try { foreach (string line in lines) Host.Commands.Run(line, output); }
			finally { Debug.output = log; }
			return output.ToString();
		}
	}
}
