// Stand-in for Unity's legacy Animation, AnimationClip and AnimationState: clip states play over game time for their length; nothing is animated.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	// A blank placeholder clip: a name and a length in seconds.
	public sealed class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public float frameRate = 60f;
		public WrapMode wrapMode;
		public bool legacy;
	}

	[System.Serializable]
	public sealed class AnimationState
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float time, speed = 1f, weight;
		public bool enabled;
		public WrapMode wrapMode;
		public int layer;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
		public int GetClipCount() { return states.Count; }
		public AnimationClip GetClip(string name) { return this[name]?.clip; }

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
		}
		public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

		public bool Play(PlayMode mode = PlayMode.StopSameLayer) { return clip != null && Play(clip.name, mode); }
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			if (this[animation] == null && clip != null && clip.name == animation) AddClip(clip, animation);
			var state = this[animation];
			if (state == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (var s in states) if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) Stop(s);
			state.enabled = true;
			state.weight = 1f;
			if (state.speed >= 0f && state.time >= state.length || state.speed < 0f && state.time <= 0f) state.time = state.speed < 0f ? state.length : 0f;
			return true;
		}
		public void Stop() { foreach (var s in states) Stop(s); }
		public void Stop(string name) { var s = this[name]; if (s != null) Stop(s); }
		static void Stop(AnimationState s) { s.enabled = false; s.time = 0f; s.weight = 0f; }

		void Awake() { if (clip != null && this[clip.name] == null) AddClip(clip, clip.name); }
		void OnEnable() { if (playAutomatically && clip != null) Play(); }

		void Update()
		{
			foreach (var s in states.ToArray())
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				bool past = s.speed >= 0f ? s.time >= s.length : s.time <= 0f;
				if (!past) continue;
				if (w == WrapMode.Loop && s.length > 0f) s.time = Mathf.Repeat(s.time, s.length);
				else if (w == WrapMode.PingPong) s.speed = -s.speed;
				else if (w == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0f, s.length);
				else Stop(s);
			}
		}
	}
}
