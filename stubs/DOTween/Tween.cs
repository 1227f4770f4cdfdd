// Stand-in for DOTween's Tween and Tweener (DG.Tweening): a value moved from its start to its end over the engine's frames.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	// Linear, DOTween's default OutQuad, and Penner's OutBounce.
	public enum Ease { Linear, OutQuad, OutBounce }

	public abstract class Tween
	{
		internal float duration, delay, elapsed, waited;
		internal int loops = 1;
		internal Ease ease = Ease.OutQuad;
		internal bool active = true, playing = true, complete, started, autoKill = true;
		internal TweenCallback onComplete;
		internal UnityEngine.Object target;

		internal Tween(float duration) { this.duration = duration; TweenRunner.Add(this); }

		// Captures the start value, after the delay, as DOTween does.
		internal abstract void Startup();
		// Sets the value at eased position t (0 start, 1 end).
		internal abstract void Apply(float t);

		internal void Step(float dt)
		{
			if (!playing || complete) return;
			if (!ReferenceEquals(target, null) && target == null) { Kill(); return; }
			if (waited < delay)
			{
				waited += dt;
				if (waited < delay) return;
				dt = waited - delay;
			}
			if (!started) { started = true; Startup(); }
			elapsed += dt;
			if (duration <= 0f || loops >= 0 && elapsed >= duration * loops - 1E-5f) Finish();
			else Apply(Eased(elapsed % duration / duration));
		}

		void Finish()
		{
			Apply(1f);
			complete = true;
			playing = false;
			onComplete?.Invoke();
			if (autoKill) Kill();
		}

		float Eased(float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.OutBounce:
					if (t < 1f / 2.75f) return 7.5625f * t * t;
					if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
				default: return -t * (t - 2f);
			}
		}

		// Jumps to the end value and calls OnComplete.
		public void Complete()
		{
			if (!active || complete) return;
			if (!started) { started = true; Startup(); }
			Finish();
		}

		public void Kill(bool complete = false)
		{
			if (!active) return;
			if (complete) Complete();
			active = playing = false;
		}

		// Goes back to the start value and plays again.
		public void Restart(bool includeDelay = true)
		{
			if (!active) return;
			if (started) Apply(0f);
			elapsed = 0f;
			if (includeDelay) waited = 0f;
			complete = false;
			playing = true;
		}

		public bool IsPlaying() { return active && playing; }
		public bool IsComplete() { return complete; }
	}

	public abstract class Tweener : Tween
	{
		internal Tweener(float duration) : base(duration) { }
		public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1f);
	}

	internal class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly T end;
		T start;
		bool startGiven;

		public TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp) : base(duration)
		{
			this.getter = getter;
			this.setter = setter;
			this.end = end;
			this.lerp = lerp;
		}

		internal override void Startup() { if (!startGiven) start = getter(); }
		internal override void Apply(float t) { setter(lerp(start, end, t)); }

		public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1f)
		{
			start = (T)newStartValue;
			startGiven = true;
			if (newDuration > 0f) duration = newDuration;
			Restart();
			return this;
		}
	}

	// Chained settings, each returning the tween itself.
	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		// -1 loops for ever; each loop restarts from the start value.
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T Play<T>(this T t) where T : Tween { if (t.active && !t.complete) t.playing = true; return t; }
		public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
	}

	public static class DOTween
	{
		public static void Init() { }

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
		}

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return new TweenerCore<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t));
		}
	}

	// A hidden object whose Update steps every live tween by Time.deltaTime once a frame.
	// It goes with the scene (EngineLoop.Reset drops it and its tweens) and is made again when needed.
	internal class TweenRunner : MonoBehaviour
	{
		static TweenRunner current;
		readonly System.Collections.Generic.List<Tween> tweens = new System.Collections.Generic.List<Tween>();

		public static void Add(Tween t)
		{
			if (current == null) current = new GameObject("DOTween.TweenRunner").AddComponent<TweenRunner>();
			current.tweens.Add(t);
		}

		public void Update()
		{
			foreach (Tween t in tweens.ToArray())
			{
				try { if (t.active) t.Step(Time.deltaTime); }
				catch (Exception e) { Debug.LogException(e); }
			}
			tweens.RemoveAll(t => !t.active);
		}
	}
}
