// Stand-in for Audio Toolkit's AudioObject: one played instance of an audio item, keeping its state (plays nothing).
using System.Collections.Generic;
using UnityEngine;

public class AudioObject : MonoBehaviour
{
	internal static readonly List<AudioObject> live = new List<AudioObject>();

	public string audioID { get; private set; }
	public float volume { get; private set; }
	public AudioSource primaryAudioSource { get; private set; }
	float delayLeft;
	bool scheduled, paused, stopped;

	internal void Begin(string id, float volume, float delay)
	{
		audioID = id;
		this.volume = volume;
		primaryAudioSource = gameObject.AddComponent<AudioSource>();
		primaryAudioSource.volume = volume;
		// Clips are blank placeholders, so a sound loops until it is stopped.
		primaryAudioSource.loop = true;
		live.Add(this);
		delayLeft = delay;
		scheduled = true;
		if (delay <= 0f) Update();
	}

	// Starts after its delay.
	void Update()
	{
		if (!scheduled || paused) return;
		if (delayLeft > 0f) { delayLeft -= Time.deltaTime; if (delayLeft > 1E-5f) return; }
		scheduled = false;
		primaryAudioSource.Play();
	}

	// Playing, or waiting for its delay.
	public bool IsPlaying() { return !stopped && !paused && (scheduled || primaryAudioSource.isPlaying); }

	public void Play()
	{
		if (stopped) return;
		paused = false;
		if (!scheduled) primaryAudioSource.UnPause();
	}

	public void Pause()
	{
		paused = true;
		primaryAudioSource.Pause();
	}

	// Stops and destroys the object (after the fade-out time).
	public void Stop() { Stop(0f); }
	public void Stop(float fadeOut)
	{
		if (stopped) return;
		stopped = true;
		primaryAudioSource.Stop();
		Destroy(gameObject, fadeOut);
	}

	public void DestroyAudioObject() { Stop(); }

	void OnDestroy() { live.Remove(this); }
}
