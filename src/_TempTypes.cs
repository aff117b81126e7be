// TEMPORARY placeholders for engine types another helper is writing; deleted before the branch is merged.
namespace UnityEngine
{
	public class Renderer : Component {}
	public class Collider2D : Component {}
	public class Rigidbody2D : Component {}
	public class Camera : Behaviour {}
	public class Sprite : Object {}
	public class AudioClip : Object { public float length { get; set; } }
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object {}
	public class AudioMixer : Object { public AudioMixerGroup[] FindMatchingGroups(string subPath) { return new AudioMixerGroup[0]; } }
}
