// The host: what the Unity player does for the game. It registers the scenes (built in code, see
// Scenes.cs), starts the Loader scene, and runs frames while it reads commands (Commands.cs) from a
// script file or standard input.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		/// <summary>Resets the engine, registers the scenes and loads scene 0, as the player's start does.</summary>
		public static void Start()
		{
			Engine.Reset();
			Engine.RegisterScene("Loader", Scenes.BuildLoader);
			Engine.RegisterScene("Game", Scenes.BuildGame);
			Engine.LoadScene("Loader");
			Engine.Frame();
		}

		public static int Main(string[] args)
		{
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			Start();
			string line;
			while (!Application.quitRequested && (line = input.ReadLine()) != null)
				if (!Commands.Run(line, Console.Out)) break;
			return 0;
		}
	}
}
