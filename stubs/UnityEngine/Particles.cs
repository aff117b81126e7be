// Stand-in for Unity's ParticleSystem and its renderer: no particles exist, but Play/Stop/Pause keep the
// state Unity reports: a played system is playing until its duration has passed on game time, unless it
// loops (Unity's defaults: 5 s, looping).
namespace UnityEngine
{
	public class ParticleSystemRenderer : Renderer { }

	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		float startTime = float.NegativeInfinity, pausedAt = -1;
		bool started;
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public int particleCount { get; private set; }

		bool running { get { return started && (loop || (isPaused ? pausedAt : Time.time) - startTime < duration); } }
		public bool isPlaying { get { return running && !isPaused; } }
		public bool isPaused { get { return pausedAt >= 0; } }

		public void Play()
		{
			if (isPaused) startTime += Time.time - pausedAt;
			else if (!isPlaying) startTime = Time.time;
			pausedAt = -1;
			started = true;
		}
		public void Stop() { started = false; pausedAt = -1; }
		public void Pause() { if (isPlaying) pausedAt = Time.time; }
		public void Clear() { particleCount = 0; }
	}
}
