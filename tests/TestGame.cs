using System;
using System.IO;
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
			typeof(MinionDataManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			MinionSpawnManager.SpawnBin.binList.Clear();
			Host.Program.Start();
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
