/*
 * Plays named clips (Resources.Load) on AudioSources of this object, each routed to a mixer group
 * ("BGM", "SFX_Main", "SFX_Battle"). A source is reused once its clip has finished, or once a
 * looping one was stopped.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoSingleton<AudioManager> {

	public AudioMixer mixer;

	private class Slot {
		public AudioSource source;
		public string group;
		public float start;
		public float end;
	}

	private List<Slot> slots = new List<Slot>();
	private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	/// <summary>
	/// Plays clip in group and returns its source. delay is in seconds; unique restarts a source
	/// already playing that clip instead of starting another one; onPlay may adjust the source
	/// (its volume) before it starts.
	/// </summary>
	public static AudioSource Play(string clip, string group, bool loop = false, float delay = 0f, bool unique = false, Action<AudioSource> onPlay = null, float volume = 1f)
	{
		return Instance.PlayClip(clip, group, loop, delay, unique, onPlay, volume);
	}

	private AudioSource PlayClip(string clipName, string group, bool loop, float delay, bool unique, Action<AudioSource> onPlay, float volume)
	{
		AudioClip clip;
		if (!clips.TryGetValue(clipName, out clip)) {
			clips[clipName] = clip = Resources.Load<AudioClip>(clipName);
		}
		slots.RemoveAll(s => s.source == null);
		Slot slot = unique ? slots.Find(s => IsBusy(s) && s.group == group && s.source.clip == clip) : null;
		if (slot == null) {
			slot = slots.Find(s => !IsBusy(s));
		}
		if (slot == null) {
			slot = new Slot { source = gameObject.AddComponent<AudioSource>() };
			slots.Add(slot);
		}
		AudioSource source = slot.source;
		source.Stop();
		source.clip = clip;
		source.loop = loop;
		source.volume = volume;
		AudioMixerGroup[] groups = mixer != null ? mixer.FindMatchingGroups(group) : null;
		source.outputAudioMixerGroup = groups != null && groups.Length > 0 ? groups[0] : null;
		slot.group = group;
		slot.start = Time.time + delay;
		slot.end = loop ? float.MaxValue : slot.start + (clip != null ? clip.length : 0f);
		if (onPlay != null) {
			onPlay(source);
		}
		if (delay > 0f) {
			StartCoroutine(PlayLater(source, delay));
		}
		else {
			source.Play();
		}
		return source;
	}

	private bool IsBusy(Slot s)
	{
		return (Time.time < s.start || (s.source.isPlaying && Time.time < s.end));
	}

	private IEnumerator PlayLater(AudioSource source, float delay)
	{
		yield return new WaitForSeconds(delay);
		source.Play();
	}
}
