// The host's typed commands: touches, button clicks, keys, typed text, components dropped into the
// running scene, time passing, the screen's text, and the application's pause and quit.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TouchScript;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class Commands
	{
		/// <summary>Runs one command line; false when the program should stop.</summary>
		public static bool Run(string line, TextWriter output)
		{
			// Padding with a space lets a '#' that opens the line count as a comment, and the
			// match index is also the cut point in the unpadded line: "tap # centre" matches at 4
			// and keeps "tap ". A '#' inside a word, as in "UIUpgradeView#2.OnClickLevelUp", has
			// no space before it and stays.
			int hash = (" " + line).IndexOf(" #", StringComparison.Ordinal);
			// A null separator splits on any whitespace, and dropping empty entries collapses runs
			// of spaces.
			string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return true;
			output.WriteLine("> " + string.Join(" ", words));
			try
			{
				// A command with too few words throws IndexOutOfRangeException, which the catch
				// below prints before the caller reads the next line.
				switch (words[0])
				{
					case "tap":
						// With no coordinates the tap lands at the screen centre; zero steps makes
						// Drag press and release at one point.
						Vector2 at = words.Length >= 3 ? new Vector2(F(words[1]), F(words[2])) : new Vector2(Screen.width / 2f, Screen.height / 2f);
						Drag(at, at, 0);
						break;
					case "drag":
						Drag(new Vector2(F(words[1]), F(words[2])), new Vector2(F(words[3]), F(words[4])), 10);
						break;
					case "click":
						Click(words[1], words.Length > 2 ? string.Join(" ", words.Skip(2)) : null, output);
						Engine.Frame();
						break;
					case "key":
						// Key names match KeyCode members ignoring case. A frame runs between
						// press and release so the key is seen held.
						KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
						Input.PressKey(key);
						Engine.Frame();
						Input.ReleaseKey(key);
						Engine.Frame();
						break;
					case "type":
						Input.inputString = string.Join(" ", words.Skip(1));
						Engine.Frame();
						break;
					case "add":
						Add(words.Skip(1).ToArray());
						Engine.Frame();
						break;
					case "wait":
						Engine.Run(F(words[1]));
						break;
					case "show":
						Show(output);
						break;
					case "pause":
						Engine.Pause(true);
						break;
					case "resume":
						Engine.Pause(false);
						Engine.Frame();
						break;
					case "quit":
						Engine.Quit();
						return false;
					default:
						output.WriteLine("unknown command: " + words[0]);
						break;
				}
			}
			catch (Exception e)
			{
				// Reflection wraps what an invoked method throws in TargetInvocationException, so
				// the inner exception is printed instead.
				output.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e));
			}
			if (!Application.quitRequested) return true;
			// the game quit itself: Unity sends OnApplicationQuit before the player exits
			Engine.Quit();
			return false;
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>A touch (and the mouse button Unity simulates from it) from one point to another.</summary>
		static void Drag(Vector2 from, Vector2 to, int steps)
		{
			TouchManager touches = TouchManager.Instance;
			int id = touches != null ? touches.BeginTouch(from) : -1;
			Input.PressMouse(0, from);
			Engine.Frame();
			// Step i puts the pointer i/steps of the way, so the last step lands exactly on the
			// target; zero steps skips the loop.
			for (int i = 1; i <= steps; i++)
			{
				Vector2 p = Vector2.Lerp(from, to, i / (float)steps);
				Input.mousePosition = p;
				if (id >= 0) touches.MoveTouch(id, p);
				Engine.Frame();
			}
			if (id >= 0) touches.EndTouch(id);
			Input.ReleaseMouse(0, to);
			Engine.Frame();
		}

		/// <summary>What a button's OnClick does: calls Type[#n].Method [arg] on an active component.</summary>
		static void Click(string target, string arg, TextWriter output)
		{
			// For "UIUpgradeView#2.OnClickLevelUp" the '#' is at 13 and the last dot at 15, giving
			// type "UIUpgradeView", method "OnClickLevelUp" and index 2; without '#' the type runs
			// up to the last dot, so a namespaced name keeps its own dots.
			int dot = target.LastIndexOf('.'), hash = target.IndexOf('#');
			string typeName = target.Substring(0, hash >= 0 ? hash : dot), methodName = target.Substring(dot + 1);
			int index = hash >= 0 ? int.Parse(target.Substring(hash + 1, dot - hash - 1)) : 0;
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null)
				?? throw new ArgumentException("no type " + typeName);
			UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType(type);
			if (index >= found.Length) throw new ArgumentException("no active " + typeName + (index > 0 ? " #" + index : ""));
			// A method qualifies when its required parameters number at most the arguments given,
			// none or one; among those, one whose having parameters matches whether an argument
			// was given sorts first.
			MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
				.Where(m => m.Name == methodName && m.GetParameters().Count(p => !p.IsOptional) <= (arg == null ? 0 : 1))
				.OrderByDescending(m => m.GetParameters().Length > 0 == (arg != null)).FirstOrDefault()
				?? throw new ArgumentException("no method " + methodName + " on " + typeName);
			// Only the first parameter takes the converted argument; the rest get their defaults.
			// A parameterless method drops the argument.
			object[] values = method.GetParameters().Select((p, i) => i == 0 && arg != null ? Convert(arg, p.ParameterType) : p.DefaultValue).ToArray();
			object result = method.Invoke(method.IsStatic ? null : found[index], values);
			if (method.ReturnType != typeof(void)) output.WriteLine("= " + result);
		}

		/// <summary>What dropping components into the running scene does: a new GameObject with them, wired, then awake.</summary>
		static void Add(string[] typeNames)
		{
			// The object is named after the last type and stays inactive while components are
			// added and wired, so their Awake runs on activation with fields already set.
			GameObject go = new GameObject(typeNames.Last());
			go.SetActive(false);
			foreach (string name in typeNames)
				go.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).FirstOrDefault(t => t != null)
					?? throw new ArgumentException("no type " + name));
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Scenes.Wire(mb);
			go.SetActive(true);
		}

		static object Convert(string value, Type type)
		{
			if (type.IsEnum) return Enum.Parse(type, value, true);
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		/// <summary>Prints the path and text of every active Text: the screen.</summary>
		static void Show(TextWriter output)
		{
			foreach (Component text in UnityEngine.Object.FindObjectsOfType<Text>().Concat<Component>(UnityEngine.Object.FindObjectsOfType<TextMesh>()))
			{
				// A text under any CanvasGroup at alpha zero, its own object included, is skipped.
				if (text.GetComponentsInParent<CanvasGroup>().Any(g => g.alpha == 0)) continue;
				string path = text.name;
				// Parent names are prefixed one by one up to the root, as in
				// "Canvas/Upgrade/Content/Row0/imgBtnLevelUp/txtBtnLevelUpPrice".
				for (Transform t = text.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
				output.WriteLine(path + ": " + (text is Text ui ? ui.text : ((TextMesh)text).text));
			}
		}
	}
}
