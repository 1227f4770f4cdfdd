// Stand-in for UniRx's Observable factories and extensions: frame-driven timers and micro coroutines over System.Reactive, ticked by a hidden MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using UnityEngine;
using UnityEngine.Events;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
	public static class Observable
	{
		// Fires 0 once Time.time has advanced by dueTime (game time, as UniRx's main-thread scheduler does).
		public static IObservable<long> Timer(TimeSpan dueTime)
		{
			return Rx.Create<long>(o =>
			{
				float end = Time.time + (float)dueTime.TotalSeconds;
				return FrameRunner.Add(() => { if (Time.time < end - 1E-5f) return true; o.OnNext(0); o.OnCompleted(); return false; });
			});
		}

		// Fires 0 after dueFrameCount frames.
		public static IObservable<long> TimerFrame(int dueFrameCount)
		{
			return Rx.Create<long>(o =>
			{
				int frames = 0;
				return FrameRunner.Add(() => { if (++frames < dueFrameCount) return true; o.OnNext(0); o.OnCompleted(); return false; });
			});
		}

		// Steps the routine once a frame (it yields null only); completes when it ends, stops when disposed.
		public static IObservable<Unit> FromMicroCoroutine(Func<IEnumerator> coroutine)
		{
			return Rx.Create<Unit>(o =>
			{
				IEnumerator e = coroutine();
				return FrameRunner.Add(() => { if (e.MoveNext()) return true; o.OnNext(Unit.Default); o.OnCompleted(); return false; });
			});
		}

		public static IObservable<T> Empty<T>(T witness) { return Rx.Empty<T>(); }
		public static IObservable<T> AsObservable<T>(this IObservable<T> source) { return Rx.AsObservable(source); }

		public static IObservable<Unit> AsObservable(this UnityEvent unityEvent)
		{
			return Rx.Create<Unit>(o =>
			{
				UnityAction call = () => o.OnNext(Unit.Default);
				unityEvent.AddListener(call);
				return Disposable.Create(() => unityEvent.RemoveListener(call));
			});
		}
	}

	// UniRx's own Subscribe overloads, for files that import UniRx but not System; being non-generic they win over System's.
	public static class ObservableExtensions
	{
		public static IDisposable Subscribe(this IObservable<Unit> source) { return System.ObservableExtensions.Subscribe(source); }
		public static IDisposable Subscribe(this IObservable<Unit> source, Action<Unit> onNext) { return System.ObservableExtensions.Subscribe(source, onNext); }
		public static IDisposable Subscribe(this IObservable<Triggers.ObservableStateMachineTrigger.OnStateInfo> source, Action<Triggers.ObservableStateMachineTrigger.OnStateInfo> onNext) { return System.ObservableExtensions.Subscribe(source, onNext); }
	}

	// A hidden object whose Update runs the scheduled steps once a frame; a step returning false is done.
	// It goes with the scene (EngineLoop.Reset drops it and its steps) and is made again when needed.
	internal class FrameRunner : MonoBehaviour
	{
		static FrameRunner current;
		readonly List<Func<bool>> steps = new List<Func<bool>>();

		public static IDisposable Add(Func<bool> step)
		{
			if (current == null) current = new GameObject("UniRx.FrameRunner").AddComponent<FrameRunner>();
			FrameRunner runner = current;
			runner.steps.Add(step);
			return Disposable.Create(() => runner.steps.Remove(step));
		}

		public void Update()
		{
			foreach (Func<bool> step in steps.ToArray())
			{
				if (!steps.Contains(step)) continue;
				// A step that throws is dropped, so a failing subscriber does not fire again every frame.
				try { if (!step()) steps.Remove(step); }
				catch (Exception e) { steps.Remove(step); Debug.LogException(e); }
			}
		}
	}
}
