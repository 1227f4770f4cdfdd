// Stand-in for Audio Toolkit's AudioController: plays its audio items by name as AudioObjects on new GameObjects (no sound device).
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioController : SingletonMonoBehaviour<AudioController>
{
	// An additional controller only lends its items to the primary one (the singleton).
	public bool isAdditionalAudioController;
	// The items it knows by name (the toolkit's categories flattened; set up by code, as scenes are not written).
	public AudioItem[] AudioItems = new AudioItem[0];
	public float Volume = 1f;

	static readonly List<AudioController> controllers = new List<AudioController>();

	void Awake()
	{
		controllers.Add(this);
		if (!isAdditionalAudioController && instance == null) instance = this;
	}

	void OnDestroy() { controllers.Remove(this); }

	public static AudioItem GetAudioItem(string audioID)
	{
		foreach (AudioController c in controllers)
			foreach (AudioItem item in c.AudioItems)
				if (item.Name == audioID) return item;
		return null;
	}

	public static AudioObject Play(string audioID) { return Play(audioID, 1f); }
	public static AudioObject Play(string audioID, float volume, float delay = 0f, float startTime = 0f) { return PlayItem(audioID, volume, delay, Vector3.zero, null); }
	public static AudioObject Play(string audioID, Transform parentObj) { return PlayItem(audioID, 1f, 0f, parentObj != null ? parentObj.position : Vector3.zero, parentObj); }
	public static AudioObject Play(string audioID, Vector3 worldPosition, Transform parentObj = null) { return PlayItem(audioID, 1f, 0f, worldPosition, parentObj); }

	// The item's volume and delay add to the call's; its first sub-item stands for the one the toolkit would pick.
	static AudioObject PlayItem(string audioID, float volume, float delay, Vector3 position, Transform parent)
	{
		AudioItem item = GetAudioItem(audioID);
		if (item == null)
		{
			Debug.LogWarning("Audio item with name '" + audioID + "' does not exist");
			return null;
		}
		var go = new GameObject("AudioObject " + audioID);
		go.transform.position = position;
		if (parent != null) go.transform.SetParent(parent, true);
		var audio = go.AddComponent<AudioObject>();
		audio.Begin(audioID, item.Volume * volume, delay + item.Delay + (item.subItems.Length > 0 ? item.subItems[0].Delay : 0f));
		return audio;
	}

	public static bool IsPlaying(string audioID) { return AudioObject.live.Exists(a => a.audioID == audioID && a.IsPlaying()); }
	public static void Stop(string audioID) { Stop(audioID, 0f); }
	public static void Stop(string audioID, float fadeOut) { foreach (AudioObject a in AudioObject.live.FindAll(a => a.audioID == audioID)) a.Stop(fadeOut); }
	public static void StopAll() { StopAll(0f); }
	public static void StopAll(float fadeOut) { foreach (AudioObject a in AudioObject.live.ToArray()) a.Stop(fadeOut); }
	public static float GetGlobalVolume() { return Instance.Volume; }
	public static void SetGlobalVolume(float volume) { Instance.Volume = volume; }
}
