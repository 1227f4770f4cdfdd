// Stand-in for Unity's ParticleSystem and the legacy ParticleEmitter: play state over game time and emitted-particle counts, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	// Plays for duration seconds of game time (endlessly when loop); an emitted particle lives startLifetime seconds.
	public sealed class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float startLifetime = 5f;
		bool playing, paused;
		float startedAt, pausedAt;
		readonly List<KeyValuePair<float, int>> emitted = new List<KeyValuePair<float, int>>();

		float Elapsed { get { return paused ? pausedAt : Time.time - startedAt; } }
		public bool isPlaying { get { return playing && !paused && (loop || Elapsed < duration); } }
		public float time
		{
			get { return playing ? (loop && duration > 0f ? Elapsed % duration : Mathf.Min(Elapsed, duration)) : 0f; }
			set { if (paused) pausedAt = value; else startedAt = Time.time - value; }
		}
		public int particleCount
		{
			get
			{
				emitted.RemoveAll(e => Time.time - e.Key >= startLifetime);
				int n = 0;
				foreach (var e in emitted) n += e.Value;
				return n;
			}
		}

		void OnEnable() { if (playOnAwake) Play(false); }

		IEnumerable<ParticleSystem> Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

		public void Play(bool withChildren = true)
		{
			foreach (var ps in Systems(withChildren))
			{
				if (ps.paused) ps.startedAt = Time.time - ps.pausedAt;
				else if (!ps.isPlaying) ps.startedAt = Time.time;
				ps.playing = true; ps.paused = false;
			}
		}
		public void Pause(bool withChildren = true)
		{
			foreach (var ps in Systems(withChildren)) if (ps.playing && !ps.paused) { ps.pausedAt = ps.Elapsed; ps.paused = true; }
		}
		public void Stop(bool withChildren = true) { foreach (var ps in Systems(withChildren)) ps.playing = ps.paused = false; }
		public void Emit(int count) { if (count > 0) emitted.Add(new KeyValuePair<float, int>(Time.time, count)); }
	}

	// Unity's legacy particle emitter (Unity 4): emit is the "keep emitting" flag, Emit() a one-off burst (counted).
	public sealed class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public int emitCount { get; private set; }
		public void Emit() { emitCount++; }
	}
}
