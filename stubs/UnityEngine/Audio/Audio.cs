// Stand-in for Unity's AudioSource, AudioClip and AudioListener: no sound device; a source plays over game time for its clip's length.
namespace UnityEngine
{
	// A blank placeholder clip: a name and a length in seconds.
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		public int samples { get { return (int)(length * frequency); } }
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f, channels = channels, frequency = frequency };
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, spatialBlend, minDistance = 1f, maxDistance = 500f;
		public bool loop, mute, playOnAwake = true;
		public int priority = 128;
		bool playing, paused;
		float startedAt, pausedAt, oneShotEnd;

		float Length { get { return clip != null ? clip.length / Mathf.Max(Mathf.Abs(pitch), 0.0001f) : 0f; } }
		float Elapsed { get { return paused ? pausedAt : Time.time - startedAt; } }
		public bool isPlaying
		{
			get { return !paused && (playing && (loop || Elapsed < Length) || Time.time < oneShotEnd); }
		}
		public float time
		{
			get { return playing && clip != null ? (loop && Length > 0f ? Elapsed % Length : Mathf.Min(Elapsed, Length)) * Mathf.Abs(pitch) : 0f; }
			set { if (paused) pausedAt = value / Mathf.Abs(pitch); else startedAt = Time.time - value / Mathf.Abs(pitch); }
		}

		void OnEnable() { if (playOnAwake && clip != null) Play(); }
		void OnDisable() { Stop(); }

		public void Play() { playing = true; paused = false; startedAt = Time.time; }
		public void PlayDelayed(float delay) { playing = true; paused = false; startedAt = Time.time + delay; }
		public void Stop() { playing = paused = false; oneShotEnd = 0f; }
		public void Pause() { if (!isPlaying) return; pausedAt = Elapsed; paused = true; }
		public void UnPause() { if (!paused) return; paused = false; startedAt = Time.time - pausedAt; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { if (clip != null) oneShotEnd = Mathf.Max(oneShotEnd, Time.time + clip.length); }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip != null ? clip.length : 0f);
		}
	}
}
