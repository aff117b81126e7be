// The engine loop of the Unity stand-in: the one static entry the host and the tests drive.
// It keeps the live objects, sends the lifecycle messages as Unity orders them, runs coroutines,
// Invoke, fixed steps, deferred destruction and scene loads, on a fixed, deterministic frame step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameStep = 1f / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static float fixedTime;

		/// <summary>Raised once a frame after Update and coroutines, before LateUpdate (DOTween runs here).</summary>
		internal static event Action Updated;
		/// <summary>Raised when Engine.Reset clears the world, so other stand-ins drop their state.</summary>
		internal static event Action Cleared;

		internal class PendingInvoke { public MonoBehaviour owner; public string method; public float at, rate; }

		#region host API
		/// <summary>Registers a scene builder under its build index (order of registration) and name.</summary>
		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
			if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
		}

		/// <summary>Clears every object, timer and setting back to a fresh start (scenes stay registered).</summary>
		public static void Reset()
		{
			// Objects are only marked destroyed: no OnDisable or OnDestroy is sent and running
			// coroutines and invokes are dropped, unlike a Unity scene unload, which sends both
			// messages.
			foreach (GameObject go in objects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); deferred.Clear(); deferDepth = 0; awoken.Clear(); started.Clear(); pendingStart.Clear();
			coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); loads.Clear();
			Time.Reset(); fixedTime = 0;
			// Random restarts from the same seed at every reset, so runs repeat; Unity seeds it
			// differently at each launch.
			Random.InitState(0);
			Input.Reset();
			Application.Reset();
			Cleared?.Invoke();
		}

		/// <summary>Loads a registered scene now: the non-kept objects are destroyed unless additive.</summary>
		public static void LoadScene(string name, bool additive = false)
		{
			if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
			if (!additive)
			{
				foreach (GameObject go in objects.Where(g => g.transform != null && g.transform.parent == null && !g.keep).ToArray()) DestroyNow(go);
				Application.loadedLevelName = name;
				Application.loadedLevel = sceneOrder.IndexOf(name);
			}
			Debug.Log("Loading scene '" + name + "'" + (additive ? " (additive)" : ""));
			Application.isLoadingLevel = true;
			Deferred(() => { build(); return 0; });
			Application.isLoadingLevel = false;
		}

		public static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

		/// <summary>The frame step: 1/60 s, or the frame rate the game asks for (Application.targetFrameRate).</summary>
		static float FrameTime { get { return Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : FrameStep; } }

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			// Each frame is one fixed step long (1/60 s, or 1/30 s with targetFrameRate 30),
			// unlike Unity, where a frame lasts as long as it takes to run.
			Time.Advance(FrameTime);
			while (Time.timeScale > 0 && fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.inFixed = true;
				RunStarts();
				Broadcast("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				Time.inFixed = false;
				ResumeCoroutines(c => c.waitingFor is WaitForFixedUpdate);
			}
			RunStarts();
			Broadcast("Update");
			RunInvokes();
			ResumeCoroutines(c => c.waitingFor == null || (c.waitingFor is WaitForSeconds && Time.time >= c.resumeAt) || Finished(c.waitingFor));
			Updated?.Invoke();
			Broadcast("LateUpdate");
			ResumeCoroutines(c => c.waitingFor is WaitForEndOfFrame);
			Input.EndFrame();
			EndOfFrame();
		}

		/// <summary>Runs frames for that many seconds of game time (at least one frame).</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Sends OnApplicationPause(paused) to every active behaviour.</summary>
		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }
		/// <summary>Sends OnApplicationQuit to every active behaviour.</summary>
		public static void Quit() { Broadcast("OnApplicationQuit"); }
		#endregion

		#region lifecycle
		static int deferDepth;
		static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();

		/// <summary>Builds objects whose Awake/OnEnable wait until the whole build is wired, as a scene
		/// load or Instantiate does in Unity.</summary>
		internal static T Deferred<T>(Func<T> build)
		{
			deferDepth++;
			T result;
			try { result = build(); }
			finally { deferDepth--; }
			if (deferDepth == 0)
			{
				MonoBehaviour[] list = deferred.ToArray();
				deferred.Clear();
				foreach (MonoBehaviour mb in list)
					if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
			}
			return result;
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				if (deferDepth > 0) deferred.Add(mb);
				else if (c.gameObject.activeInHierarchy) Wake(mb);
			}
		}

		static void Wake(MonoBehaviour mb)
		{
			if (deferDepth > 0 && deferred.Contains(mb)) return;
			if (awoken.Add(mb)) Call(mb, "Awake", null);
			if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabledFlag) { Call(mb, "OnEnable", null); if (!started.Contains(mb) && !pendingStart.Contains(mb)) pendingStart.Add(mb); }
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectBehaviours(go.transform, list);
			foreach (MonoBehaviour mb in list)
			{
				if (mb.destroyed || (mb.gameObject.activeInHierarchy != nowActive)) continue;
				if (nowActive) Wake(mb);
				else if (awoken.Contains(mb))
				{
					StopCoroutines(mb, c => true);
					if (mb.enabledFlag) Call(mb, "OnDisable", null);
				}
			}
		}

		static void CollectBehaviours(Transform t, List<MonoBehaviour> list)
		{
			list.AddRange(t.gameObject.components.OfType<MonoBehaviour>());
			foreach (Transform child in t.children.ToArray()) CollectBehaviours(child, list);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.gameObject.activeInHierarchy || mb.destroyed) return;
			if (mb.enabledFlag)
			{
				if (!awoken.Contains(mb)) { Wake(mb); return; }
				Call(mb, "OnEnable", null);
				if (!started.Contains(mb) && !pendingStart.Contains(mb)) pendingStart.Add(mb);
			}
			else if (awoken.Contains(mb)) Call(mb, "OnDisable", null);
		}

		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				MonoBehaviour mb = pendingStart[0];
				pendingStart.RemoveAt(0);
				if (mb.destroyed || !mb.isActiveAndEnabled || !started.Add(mb)) continue;
				object r = Call(mb, "Start", null);
				if (r is IEnumerator routine) StartCoroutine(mb, routine);
			}
		}

		static void Broadcast(string message, object arg = null)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.isActiveAndEnabled && (message != "Update" && message != "LateUpdate" && message != "FixedUpdate" || started.Contains(mb)))
					Call(mb, message, arg);
		}

		/// <summary>Calls a message method of any visibility declared on the object's class or its bases.</summary>
		internal static object Call(object target, string method, object arg)
		{
			MethodInfo m = Find(target.GetType(), method, arg != null);
			if (m == null) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		static MethodInfo Find(Type type, string method, bool withArg)
		{
			string key = type.FullName + "." + method + withArg;
			if (methodCache.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == method && x.GetParameters().Length <= (withArg ? 1 : 0))
					.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			return methodCache[key] = m;
		}
		#endregion

		#region destruction
		internal static void ScheduleDestroy(Object obj, float delay) { toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> p in toDestroy.Where(p => p.Value <= Time.time).ToArray())
			{
				toDestroy.Remove(p);
				DestroyNow(p.Key);
			}
			foreach (KeyValuePair<string, AsyncOperation> load in loads.ToArray())
			{
				loads.Remove(load);
				if (load.Value.additive) LoadScene(load.Key, true);
				else LoadScene(load.Key);
				load.Value.progress = 1f;
				load.Value.isDone = true;
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			// A Transform falls through to the last branch and is only marked destroyed while its
			// object stays; Unity refuses to destroy a Transform and logs an error.
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
				go.transform.parentT?.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c && !(c is Transform)) DestroyComponent(c, c.gameObject.activeInHierarchy);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, x => true);
				invokes.RemoveAll(i => i.owner == mb);
				if (awoken.Contains(mb))
				{
					if (active && mb.enabledFlag) Call(mb, "OnDisable", null);
					Call(mb, "OnDestroy", null);
				}
				behaviours.Remove(mb); awoken.Remove(mb); started.Remove(mb); pendingStart.Remove(mb);
			}
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabledFlag)) yield return c;
			}
		}
		#endregion

		#region scenes
		/// <summary>A scene not registered is not loaded, as one missing from the build settings.</summary>
		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			if (name == null || !scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return null; }
			Application.isLoadingLevel = true;
			AsyncOperation op = new AsyncOperation { additive = additive, progress = 0.9f };
			loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}
		#endregion

		#region coroutines and Invoke
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			Coroutine c = new Coroutine { owner = owner, root = routine };
			c.stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!"); c.done = true; return c; }
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == owner && which(c)).ToArray()) { c.done = true; coroutines.Remove(c); }
		}

		static bool Finished(object wait)
		{
			if (wait is Coroutine c) return c.done;
			if (wait is AsyncOperation op) return op.isDone;
			// Any other yielded value, such as the 0 of yield return 0, never counts as finished,
			// so that coroutine does not resume here; Unity treats such a value as a wait of one
			// frame.
			return false;
		}

		static void ResumeCoroutines(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && ready(c)) Step(c);
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (c.owner.destroyed) { Stop(c); return; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Stop(c); return; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Stop(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitingFor = y;
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		static void Stop(Coroutine c) { c.done = true; coroutines.Remove(c); }

		static void RunInvokes()
		{
			foreach (PendingInvoke i in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
				if (!i.owner.destroyed) Call(i.owner, i.method, null);
			}
		}
		#endregion
	}
}
