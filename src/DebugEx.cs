/*
 * Collects log lines into a colour-tagged queue, pushes the joined text out as a "~DST" message at
 * most once per frame, and parses console command lines. While the component is enabled, Unity's
 * logMessageReceived feeds LogCallback. LogCallback forwards to Log, LogWarning or LogError with
 * console echo off. Those methods append through LogGeneric, which sets dataChanged. LateUpdate
 * sends the whole queue joined by newlines only when that flag is set, then trims the oldest
 * entries. ParseCommand echoes the typed line, then dispatches on its first word to scene loading,
 * frame-rate and time-scale settings, PlayerPrefs edits or quitting.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class DebugEx : MonoSingleton<DebugEx> {
	public const int LINES = 100;
	/// <summary>
	/// This is the largest number of entries LateUpdate keeps; the oldest entries are dropped
	/// first.
	/// </summary>
	const int MAX_ENTRIES = 100;
	/// <summary>
	/// Rich-text wrapper: ("red", "Oops") becomes &lt;color="red"&gt;Oops&lt;/color&gt;.
	/// </summary>
	const string DE_COLORTAG = "<color=\"{0}\">{1}</color>";
	const string COLOR_RED = "red";
	const string COLOR_YELLOW = "yellow";
	const string COLOR_WHITE = "white";
	/// <summary>
	/// LateUpdate sends the log text under this event name and key; DebugUIController listens on
	/// the same names.
	/// </summary>
	const string DE_DST = "~DST";
	const string DE_TEXT = "text";
	const string DE_NEWLINE = "\n";
	const string CMD_CLEAR = "clear";
	const string CMD_RESTART = "restart";
	const string CMD_LEVEL = "level";
	const string CMD_QUIT = "quit";
	const string CMD_SEND = "send";
	const string CMD_FRAMERATE = "framerate";
	const string CMD_TIMESCALE = "timescale";
    const string CMD_GETINT = "getint";
    const string CMD_GETFLOAT = "getfloat";
    const string CMD_GETSTRING = "getstring";
    const string CMD_SETINT = "setint";
    const string CMD_SETFLOAT = "setfloat";
    const string CMD_SETSTRING = "setstring";
    const string CMD_UNSET = "unset";
    const string CMD_SAVEPREFS = "saveprefs";
    const string CMD_DELETEPREFS = "deleteprefs";
	const string CMD_RESET = "reset";
    const string S_PREFIX = "> ";
    const string INFO_LEVEL = "level = {0} ({1})";
    const string INFO_TIMESCALE = "timescale = {0}";
    const string INFO_PREFS = "{0} = {1}";
    const string ERR_UNKNOWNCMD = "Unknown command: ";
    const string ERR_LOADLVL = "Level \"{0}\" not found!";
    const string ERR_INVALIDVALUE = "Invalid value!";
    const string ERR_PREFNOTFOUND = "Preference key \"{0}\" not found!";
    const string ERR_MISSINGARGS = "Missing parameters!";
    const string ERR_TOOMANYARGS = "Too many parameters!";
    const string COLOR_GRAY = "#aaaaaa";

	/// <summary>
	/// Holds one entry per logged message, already colour-tagged; a multi-line message or a stack
	/// trace stays one entry.
	/// </summary>
	private List<string> printQueue = new List<string>();
	/// <summary>
	/// Every queue change that should be shown sets this, so LateUpdate sends at most one message
	/// per frame however many lines arrived.
	/// </summary>
	private bool dataChanged = false;
	private LogType logType;
	/// <summary>
	/// Set while Log, LogWarning, LogError or LogColor writes its line to Unity's log, so
	/// LogCallback does not queue that line a second time.
	/// </summary>
	private bool echoing = false;
	private static Dictionary<string, int> ir;

	void OnEnable() {
		// Paired with the removal in OnDisable, so a disabled or destroyed instance stops
		// receiving Unity's log messages.
		Application.logMessageReceived += LogCallback;
	}

	void OnDisable() {
		Application.logMessageReceived -= LogCallback;
	}

	/// <summary>
	/// With showOnConsole false, the line is recorded without writing to Unity's log. LogCallback
	/// relies on this: Debug.Log would raise logMessageReceived again and re-enter LogCallback
	/// without end. With it true, the line is queued here once and its echo is skipped by
	/// LogCallback.
	/// </summary>
	public void Log(object data, bool showOnConsole = true) {
		LogGeneric(data, COLOR_WHITE);
		logType = LogType.Log;
		if(showOnConsole) {
			echoing = true;
			Debug.Log(data);
			echoing = false;
		}
	}

	public void LogWarning(object data, bool showOnConsole = true) {
		LogGeneric(data, COLOR_YELLOW);
		logType = LogType.Warning;
		if(showOnConsole) {
			echoing = true;
			Debug.LogWarning(data);
			echoing = false;
		}
	}

	public void LogError(object data, bool showOnConsole = true) {
		LogGeneric(data, COLOR_RED);
		logType = LogType.Error;
		if(showOnConsole) {
			echoing = true;
			Debug.LogError(data);
			echoing = false;
		}
	}

	public void LogColor(object data, string color, bool showOnConsole = true) {
		LogGeneric(data, color);
		if(showOnConsole) {
			echoing = true;
			Debug.Log(data);
			echoing = false;
		}
	}

	/// <summary>
	/// Drops up to count of the oldest entries. Mathf.Min keeps RemoveRange in bounds when count
	/// exceeds the queue size, but a negative count throws. dataChanged is not set, so the panel
	/// keeps its old text until the next change.
	/// </summary>
	public void TruncateLines(int count) {
		int remove = Mathf.Min(count, printQueue.Count);
		printQueue.RemoveRange(0, remove);
	}

	public void ClearLog() {
		printQueue.Clear();
		// Setting the flag makes LateUpdate send an empty string, which blanks the panel.
		dataChanged = true;
	}

	private void LogGeneric(object data, string color) {
		// Outside development builds nothing is queued, so the panel stays empty. data must be
		// non-null for the ToString call.
		if(Debug.isDebugBuild) {
			printQueue.Add(string.Format(DE_COLORTAG, color, data.ToString()));
			dataChanged = true;
		}
	}

	void LogCallback(string condition, string stackTrace, LogType type) {
		// Log and Assert fall to default and are shown in white. Error and Exception add the
		// message and then the stack trace as two red entries. A line this class is echoing is
		// already queued.
		if(echoing) {
			return;
		}
		switch(type) {
		default:
			Log(condition, false);
			break;
		case LogType.Warning:
			LogWarning(condition, false);
			break;
		case LogType.Error:
		case LogType.Exception:
			LogError(condition, false);
			LogError(stackTrace, false);
			break;
		}
	}

	#region MonoBehaviour

	void Awake() {
		OverrideSingletonGrouping();
		printQueue.Clear();
	}

	void LateUpdate() {
		if(Debug.isDebugBuild) {
			if(dataChanged) {
				// The whole queue is sent each time, not just the new lines, so the listener
				// replaces its text rather than appending to it.
				messenger.Send(DE_DST, DE_TEXT, string.Join(DE_NEWLINE, printQueue.ToArray()));
				dataChanged = false;
			}

			// Trimming happens after sending, so a frame that added many lines can send more than
			// MAX_ENTRIES entries once.
			while(printQueue.Count > MAX_ENTRIES) {
				printQueue.RemoveAt(0);
			}
		}
	}

	#endregion

    #region Command Parsing

    public void ParseCommand(string command) {
        // The typed line is echoed in gray with a "> " prefix before it runs, so any error it
        // produces appears under it.
        debug.LogGeneric(S_PREFIX + command, COLOR_GRAY);
        // The line is split on single spaces, so values cannot contain spaces and doubled spaces
        // give empty arguments. For example, "setstring name John Smith" has four parts and is
        // rejected as too many parameters.
        string[] args = command.Split(' ');
		switch(args[0]) {
		case CMD_CLEAR:
			debug.ClearLog();
			break;
		case CMD_RESTART:
			Application.LoadLevel(Application.loadedLevel);
			break;
		case CMD_LEVEL:
			if(args.Length > 1) {
				try {
					// A number loads the scene by build index. Text such as "Town" makes int.Parse
					// throw, and the catch then loads by name instead.
					int level = int.Parse(args[1]);
					Application.LoadLevel(level);
                }
                catch(Exception) {
					Application.LoadLevel(args[1]);
				}
                finally {
					// This check runs after either attempt; if no load is under way, the level is
					// reported as not found.
					if(!Application.isLoadingLevel) {
                        debug.LogError(string.Format(ERR_LOADLVL, args[1]), false);
					}
				}
			}
			else {
                // With no argument, prints the current scene's name and index.
                debug.Log(string.Format(INFO_LEVEL, Application.loadedLevelName, Application.loadedLevel), false);
			}
			break;
		case CMD_SEND:
			// The third word is a comma list of alternating keys and values: "send ~DST
			// text,hello" sends text = hello. Words after the third are ignored, and an odd-length
			// list becomes null through ToHash.
			string[] keys = args.Length > 2 ? args[2].Split(',') : null;
            if(args.Length < 2) {
                debug.LogError(ERR_MISSINGARGS, false);
            }
            else if(keys != null) {
                messenger.Send(args[1], keys.ToHash());
            }
            else {
                messenger.Send(args[1]);
            }
			break;
		case CMD_FRAMERATE:
			try {
				// A missing or non-numeric argument throws inside the try and is reported as an
				// invalid value.
				Application.targetFrameRate = int.Parse(args[1]);
			}
			catch(Exception) {
				debug.LogError(ERR_INVALIDVALUE, false);
			}
			break;
		case CMD_TIMESCALE:
			try {
                // With no argument, prints the current time scale instead of setting it.
                if(args.Length > 1) {
					Time.timeScale = float.Parse(args[1]);
				}
				else {
                    debug.Log(string.Format(INFO_TIMESCALE, Time.timeScale), false);
				}
			}
			catch(Exception) {
				debug.LogError(ERR_INVALIDVALUE, false);
			}
			break;
        case CMD_GETINT:
            // HasKey is checked first so a missing key is reported as an error instead of being
            // read.
            if(args.Length < 2) {
                LogError(ERR_MISSINGARGS, false);
            }
            else if(PlayerPrefs.HasKey(args[1])) {
                Log(string.Format(INFO_PREFS, args[1], PlayerPrefs.GetInt(args[1])), false);
            }
            else {
                LogError(string.Format(ERR_PREFNOTFOUND, args[1]), false);
            }
            break;
        case CMD_GETFLOAT:
            if(args.Length < 2) {
                LogError(ERR_MISSINGARGS, false);
            }
            else if(PlayerPrefs.HasKey(args[1])) {
                Log(string.Format(INFO_PREFS, args[1], PlayerPrefs.GetFloat(args[1])), false);
            }
            else {
                LogError(string.Format(ERR_PREFNOTFOUND, args[1]), false);
            }
            break;
        case CMD_GETSTRING:
            if(args.Length < 2) {
                LogError(ERR_MISSINGARGS, false);
            }
            else if(PlayerPrefs.HasKey(args[1])) {
                Log(string.Format(INFO_PREFS, args[1], PlayerPrefs.GetString(args[1])), false);
            }
            else {
                LogError(string.Format(ERR_PREFNOTFOUND, args[1]), false);
            }
            break;
        case CMD_SETINT:
            // Needs exactly three words (command, key and value); fewer or more are reported as
            // missing or too many parameters.
            if(args.Length == 3) {
                int i;
                if(int.TryParse(args[2], out i)) {
                    PlayerPrefs.SetInt(args[1], i);
                }
                else {
                    // Unlike the other errors here, this one is also written to Unity's log.
                    LogError(ERR_INVALIDVALUE, true);
                }
            }
            else {
                LogError(args.Length < 3 ? ERR_MISSINGARGS : ERR_TOOMANYARGS, false);
            }
            break;
        case CMD_SETFLOAT:
            if(args.Length == 3) {
                float f;
                if(float.TryParse(args[2], out f)) {
                    PlayerPrefs.SetFloat(args[1], f);
                }
                else {
                    LogError(ERR_INVALIDVALUE, true);
                }
            }
            else {
                LogError(args.Length < 3 ? ERR_MISSINGARGS : ERR_TOOMANYARGS, false);
            }
            break;
        case CMD_SETSTRING:
            if(args.Length == 3) {
                PlayerPrefs.SetString(args[1], args[2]);
            }
            else {
                LogError(args.Length < 3 ? ERR_MISSINGARGS : ERR_TOOMANYARGS, false);
            }
            break;
        case CMD_UNSET:
            // Removes the key without checking for it or printing a message.
            if(args.Length < 2) {
                LogError(ERR_MISSINGARGS, false);
            }
            else {
                PlayerPrefs.DeleteKey(args[1]);
            }
            break;
        case CMD_DELETEPREFS:
            PlayerPrefs.DeleteAll();
            break;
        case CMD_SAVEPREFS:
            PlayerPrefs.Save();
            break;
        case CMD_RESET:
            // Wipes every preference and reloads the current scene without calling Save.
            PlayerPrefs.DeleteAll();
            Application.LoadLevel(Application.loadedLevel);
            break;
        case CMD_QUIT:
			Application.Quit();
			break;
		default:
            // Reports the whole line, arguments included.
            debug.LogError(ERR_UNKNOWNCMD + command, false);
			break;
		}
	}
    #endregion

}
