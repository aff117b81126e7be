// Stand-in for Unity's runtime statics: Time (fixed, deterministic steps), Application (scene loads
// through the builders the host registered, persistentDataPath from GAME_DATA_PATH, Android as the
// platform, Android calls logged), Debug (prints and raises logMessageReceived), Input fed by the host,
// Screen, LayerMask and Resources (gde_data from the Resources folder, blank placeholders for art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// This equals time at every moment, whereas Unity's fixedTime is the time at which the
		/// latest fixed step began.
		/// </summary>
		public static float fixedTime { get { return time; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		internal static bool inFixed;
		static float frameDelta;

		internal static void Advance(float step)
		{
			frameDelta = step * timeScale;
			time += frameDelta;
			unscaledDeltaTime = step;
			unscaledTime += step;
			frameCount++;
		}
		internal static void Reset() { time = unscaledTime = unscaledDeltaTime = frameDelta = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; inFixed = false; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string version { get { return "1.0"; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel { get; internal set; }
		/// <summary>Set when the game calls Application.Quit; the host stops then.</summary>
		public static bool quitRequested { get; private set; }
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				// An unset or empty GAME_DATA_PATH falls back to a "save" folder under the working
				// directory, and the folder is created on each read.
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "save");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(int index) { LoadLevel(Engine.SceneName(index)); }
		public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true); }
		public static void LoadLevelAdditive(int index) { LoadLevelAdditive(Engine.SceneName(index)); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Engine.SceneName(index)); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.QueueLoad(name, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return LoadLevelAdditiveAsync(Engine.SceneName(index)); }
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// These two calls only print a log line, while Unity opens the address or writes the image
		/// file.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		public static void CaptureScreenshot(string filename) { Debug.Log("Application.CaptureScreenshot " + filename); }

		internal static void Reset() { quitRequested = false; loadedLevel = 0; loadedLevelName = ""; isLoadingLevel = false; targetFrameRate = -1; }
		internal static void Log(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		/// <summary>Where log lines are printed; the host may point it elsewhere.</summary>
		public static TextWriter output = Console.Out;

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			output.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text);
			// The stack trace passed to listeners is always empty and the context argument of the
			// Log overloads is ignored, while Unity supplies both.
			Application.Log(text, "", type);
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception)
		{
			string[] frames = (exception.StackTrace ?? "").Split('\n');
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + "\n" + string.Join("\n", frames.Where(f => !f.Contains("System.Reflection")).Take(3)));
		}
		/// <summary>
		/// The Draw methods have empty bodies, while Unity draws these lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly HashSet<int> mouseDown = new HashSet<int>(), mouseHeld = new HashSet<int>(), mouseUp = new HashSet<int>();
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }
		public static string inputString { get; set; } = "";

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(string name) { return down.Contains(KeyOf(name)); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKey(string name) { return held.Contains(KeyOf(name)); }
		public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }
		public static bool GetMouseButton(int button) { return mouseHeld.Contains(button); }

		static KeyCode KeyOf(string name)
		{
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			// An unknown name gives KeyCode.None, so the query is false, whereas Unity throws
			// ArgumentException for a key name it does not know.
			return Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
		}

		#region fed by the host
		/// <summary>The key goes down this frame (and is held until released).</summary>
		public static void PressKey(KeyCode key) { down.Add(key); held.Add(key); }
		public static void ReleaseKey(KeyCode key) { if (held.Remove(key)) up.Add(key); }
		public static void PressMouse(int button, Vector3 position) { mousePosition = position; mouseDown.Add(button); mouseHeld.Add(button); }
		public static void ReleaseMouse(int button, Vector3 position) { mousePosition = position; if (mouseHeld.Remove(button)) mouseUp.Add(button); }
		#endregion

		internal static void EndFrame() { down.Clear(); up.Clear(); mouseDown.Clear(); mouseUp.Clear(); inputString = ""; }
		internal static void Reset() { EndFrame(); held.Clear(); mouseHeld.Clear(); multiTouchEnabled = true; mousePosition = Vector3.zero; acceleration = Vector3.zero; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static float dpi { get { return 320f; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		/// <summary>Layers are numbered as they are first named, after Unity's built-in ones.</summary>
		public static int NameToLayer(string layerName)
		{
			int i = names.IndexOf(layerName);
			// Unity returns -1 for a name not set in its project settings, but here a new name
			// takes the next index; the first new one gets 6, and -1 is returned only once 32
			// names exist.
			if (i < 0) { if (names.Count >= 32) return -1; names.Add(layerName); i = names.Count - 1; }
			return i;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; } = "";
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
	}

	public static class Resources
	{
		/// <summary>The Resources folder beside the program.</summary>
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
				.FirstOrDefault(f => Path.ChangeExtension(Path.GetRelativePath(folder, f), null).Replace('\\', '/') == path) : null;
			if (file != null && (type == typeof(Object) || type == typeof(TextAsset)))
				return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
			if (type == typeof(Object)) type = typeof(GameObject);
			// Each call with a missing path adds a new inactive object to the scene list, named
			// after the path, whereas Unity returns null when nothing is stored at the path.
			if (type == typeof(GameObject)) { GameObject go = new GameObject(path); go.SetActive(false); return go; }
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null || typeof(Component).IsAssignableFrom(type)) return null;
			Object blank = (Object)Activator.CreateInstance(type);
			blank.name = Path.GetFileName(path);
			return blank;
		}
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Engine.FindObjects(typeof(T), true).Cast<T>().ToArray(); }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, Keypad0 = 256, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
