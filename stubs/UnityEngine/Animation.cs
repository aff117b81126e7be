// Stand-in for Unity's animation: Animator (parameters, layer weights and the played state are stored;
// there is no state machine, so a trigger stays set until ResetTrigger), RuntimeAnimatorController, and
// the legacy Animation with its AnimationStates and AnimationClips, which play on game time for the clip's
// length (for ever when the wrap mode loops). Nothing moves.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		RuntimeAnimatorController controller;
		public float speed { get; set; } = 1f;

		/// <summary>A new controller starts from fresh parameters, as Unity rebinds.</summary>
		public RuntimeAnimatorController runtimeAnimatorController { get { return controller; } set { controller = value; parameters.Clear(); } }

		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters[name] = false; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
		public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
		/// <summary>No state machine here, so there is no state to switch.</summary>
		public void Play(string stateName) { }
	}

	public class AnimationClip : Object
	{
		/// <summary>Seconds; settable here because a built clip has no curves to measure.</summary>
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		internal float startTime = float.NegativeInfinity;
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float time { get { return enabled ? (Time.time - startTime) * speed : 0f; } set { startTime = Time.time - value / (speed == 0 ? 1 : speed); } }
		internal bool loops { get { WrapMode m = wrapMode != WrapMode.Default ? wrapMode : clip != null ? clip.wrapMode : WrapMode.Default; return m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever; } }
		internal float end { get { return startTime + length / (speed == 0 ? 1 : speed); } }
		internal bool playing { get { return enabled && (loops || Time.time < end); } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
		public bool isPlaying { get { return states.Any(s => s.playing); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = wrapMode });
			if (this.clip == null) this.clip = clip;
		}
		public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { states.RemoveAll(s => s.clip == clip); }

		public bool Play() { return clip != null && Play(states.FirstOrDefault(s => s.clip == clip)?.name ?? clip.name); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		/// <summary>One layer here, so both play modes stop every other state.</summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			Stop();
			s.enabled = true;
			s.time = 0;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		/// <summary>CompleteOthers starts the state when the playing ones end (a looping one never ends).</summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
		{
			AnimationState s = this[animation];
			if (s == null) return null;
			List<AnimationState> playing = states.Where(x => x.playing && x != s).ToList();
			if (queue == QueueMode.PlayNow || playing.Count == 0) { Play(animation, mode); return s; }
			s.enabled = true;
			s.startTime = playing.Any(x => x.loops) ? float.PositiveInfinity : playing.Max(x => x.end);
			return s;
		}
		public void Stop() { foreach (AnimationState s in states) s.enabled = false; }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.enabled = false; }
	}
}
