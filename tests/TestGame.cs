using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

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

		/// <summary>A new start of the program on that save folder: the game's statics begin anew, as in a new process.</summary>
		public static void Restart(string dir)
		{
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
