// Stand-in for Unity's AudioSource, AudioClip and AudioListener: no sound device; a source plays over game time for its clip's length (or until stopped when it loops).
namespace UnityEngine
{
	// A blank placeholder clip: a name and a length in seconds.
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
	}

	public sealed class AudioListener : Behaviour
	{
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, playOnAwake = true;
		bool playing, paused;
		float startedAt, pausedAt;

		float Elapsed { get { return paused ? pausedAt : Time.time - startedAt; } }
		public bool isPlaying { get { return playing && !paused && (loop || clip != null && Elapsed < clip.length); } }

		void OnEnable() { if (playOnAwake && clip != null) Play(); }
		void OnDisable() { Stop(); }

		public void Play() { playing = true; paused = false; startedAt = Time.time; }
		public void Stop() { playing = paused = false; }
		public void Pause() { if (!isPlaying) return; pausedAt = Elapsed; paused = true; }
		public void UnPause() { if (!paused) return; paused = false; startedAt = Time.time - pausedAt; }
	}
}
