// Stand-in for Unity's Animator (Mecanim): parameters, the playing state and its time, speed; no state graph is run, so the state changes only by Play.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
		// The controller's state-machine behaviours (authored on the controller asset in Unity).
		public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		internal float elapsed, stateLength;
		public bool IsName(string name) { return this.name == name; }
		public float length { get { return stateLength; } }
	}

	public class Animator : Behaviour
	{
		// A list rather than a dictionary, so that Instantiate gives a clone its own parameters.
		readonly List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
		string state;
		float stateTime;
		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;

		T Get<T>(string name) { return parameters.Find(p => p.Key == name).Value is T t ? t : default(T); }
		void Set(string name, object value)
		{
			int i = parameters.FindIndex(p => p.Key == name);
			if (i < 0) parameters.Add(new KeyValuePair<string, object>(name, value));
			else parameters[i] = new KeyValuePair<string, object>(name, value);
		}
		// A trigger stays set: no transition consumes it. GetBool reads it, as in Unity.
		public void SetTrigger(string name) { Set(name, true); }
		public void SetBool(string name, bool value) { Set(name, value); }
		public bool GetBool(string name) { return Get<bool>(name); }
		public void SetFloat(string name, float value) { Set(name, value); }
		public void SetInteger(string name, int value) { Set(name, value); }

		// A state's length is that of the controller's clip of the same name, else 1 s (an empty state's, in Unity).
		AnimatorStateInfo Info()
		{
			float len = 1f;
			if (runtimeAnimatorController != null)
				foreach (var clip in runtimeAnimatorController.animationClips)
					if (clip != null && clip.name == state) len = clip.length;
			return new AnimatorStateInfo { name = state, elapsed = stateTime, stateLength = len };
		}

		public T[] GetBehaviours<T>() where T : StateMachineBehaviour
		{
			var found = new List<T>();
			if (runtimeAnimatorController != null)
				foreach (var b in runtimeAnimatorController.behaviours) if (b is T t) found.Add(t);
			return found.ToArray();
		}

		// Leaves the current state (OnStateExit) and enters the named one (OnStateEnter).
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (string.IsNullOrEmpty(stateName)) return;
			var behaviours = GetBehaviours<StateMachineBehaviour>();
			if (state != null && stateName != state) foreach (var b in behaviours) b.OnStateExit(this, Info(), 0);
			bool enter = stateName != state;
			state = stateName;
			stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * Info().length;
			if (enter) foreach (var b in behaviours) b.OnStateEnter(this, Info(), 0);
		}

		void Update()
		{
			if (state == null) return;
			stateTime += Time.deltaTime * speed;
			foreach (var b in GetBehaviours<StateMachineBehaviour>()) b.OnStateUpdate(this, Info(), 0);
		}
	}
}
