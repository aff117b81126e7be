// Stand-in for Unity audio: AudioClip (a name and a length, 1 s unless set), AudioSource (plays on the
// game clock: it is playing until its clip's length has passed, or until stopped if it loops) and,
// in UnityEngine.Audio, an AudioMixer that stores (and logs) its parameters and makes groups on demand
// by name. Nothing is heard.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		const int Frequency = 44100;
		float vol = 1f;
		[NonSerialized] bool playing;
		[NonSerialized] float startedAt, position, oneShotEnd;

		public AudioClip clip { get; set; }
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public bool loop { get; set; }
		public AudioMixerGroup outputAudioMixerGroup { get; set; }

		float length { get { return clip != null ? clip.length : 0f; } }
		float elapsed { get { return playing ? Time.time - startedAt : position; } }
		public bool isPlaying { get { return playing && (loop || elapsed < length) || Time.time < oneShotEnd; } }
		public float time
		{
			get { return loop && length > 0 ? elapsed % length : Mathf.Min(elapsed, length); }
			set { if (playing) startedAt = Time.time - value; else position = value; }
		}
		public int timeSamples { get { return (int)(time * Frequency); } set { time = value / (float)Frequency; } }

		/// <summary>Starts the clip from the start, or from where it was paused or set while stopped.</summary>
		public void Play()
		{
			if (clip == null || !isActiveAndEnabled) return;
			float from = playing || time >= length ? 0f : time;
			// a looping sound (music, a ticking timer) is logged when it starts; single sounds are not
			if (loop && !playing) Debug.Log("Audio: " + clip.name + " loops");
			playing = true;
			startedAt = Time.time - from;
		}
		public void Stop() { playing = false; position = 0f; oneShotEnd = 0f; }
		public void Pause() { position = time; playing = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null && isActiveAndEnabled) oneShotEnd = Math.Max(oneShotEnd, Time.time + clip.length); }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; internal set; }
	}

	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();

		public bool SetFloat(string name, float value) { Debug.Log("Audio: mixer " + name + " = " + value); values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			if (!groups.TryGetValue(subPath, out AudioMixerGroup group)) groups[subPath] = group = new AudioMixerGroup { name = subPath, audioMixer = this };
			return new[] { group };
		}
	}
}
