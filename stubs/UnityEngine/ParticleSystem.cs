// Stands in for the engine's particle system (UnityEngine.ParticleSystem). No particles are drawn;
// the system keeps its settings and its play state over virtual time: it starts by itself when
// playOnAwake is set, and one that does not loop has stopped once its duration and the lifetime
// of its last particles have passed.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public bool enableEmission { get; set; } = true;

		bool started;
		float startTime;
		float stopTime = -1f;

		void AutoStart()
		{
			if (!started && playOnAwake)
				Play();
		}

		// Seconds since Play.
		float Elapsed { get { return Time.time - startTime; } }

		public bool isPlaying
		{
			get
			{
				AutoStart();
				return started && stopTime < 0f && (loop || Elapsed < startDelay + duration);
			}
		}

		public bool isStopped
		{
			get
			{
				AutoStart();
				if (!started)
					return true;
				if (stopTime >= 0f)
					return Time.time - stopTime >= startLifetime;
				return !loop && Elapsed >= startDelay + duration + startLifetime;
			}
		}

		public void Play()
		{
			started = true;
			startTime = Time.time;
			stopTime = -1f;
		}

		public void Stop()
		{
			AutoStart();
			if (started && stopTime < 0f)
				stopTime = Time.time;
		}

		public void Clear()
		{
		}
	}
}
