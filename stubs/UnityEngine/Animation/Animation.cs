// Stand-in for Unity's legacy Animation, AnimationClip and AnimationState: clip states play over game time for their length; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	// A blank placeholder clip: a name and a length in seconds.
	public sealed class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode;
	}

	[System.Serializable]
	public sealed class AnimationState
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float time, speed = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip != null ? clip.length : 0f; } }
	}

	// All states are on one layer, so playing one stops the others. A state stops at its end unless its wrap mode is Loop or ClampForever.
	public sealed class Animation : Behaviour
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			if (this[animation] == null && clip != null && clip.name == animation) AddClip(clip, animation);
			var state = this[animation];
			if (state == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (var s in states) if (s != state) Stop(s);
			if (!state.enabled || state.time >= state.length) state.time = 0f;
			state.enabled = true;
			return true;
		}
		public void Stop() { foreach (var s in states) Stop(s); }
		public void Stop(string name) { var s = this[name]; if (s != null) Stop(s); }
		static void Stop(AnimationState s) { s.enabled = false; s.time = 0f; }

		void Update()
		{
			foreach (var s in states.ToArray())
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				if (s.time < s.length) continue;
				if (s.wrapMode == WrapMode.Loop && s.length > 0f) s.time %= s.length;
				else if (s.wrapMode != WrapMode.ClampForever) Stop(s);
			}
		}
	}
}
