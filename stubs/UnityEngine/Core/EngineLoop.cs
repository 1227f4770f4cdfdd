// Stand-in for Unity's player loop: the one frame driver that the start program and the tests call.
//   EngineLoop.Frame()                    runs one frame;
//   EngineLoop.RunFrames(int count)       runs count frames;
//   EngineLoop.RunFor(float seconds)      runs frames until Time.unscaledTime has advanced by seconds, as fast as it can;
//   EngineLoop.RunRealtime(float seconds) the same, paced to the wall clock (one frame per Time.captureDeltaTime of real time);
//   EngineLoop.RunUntil(Func<bool> done, int maxFrames) runs frames until done() or maxFrames; returns done();
//   EngineLoop.Quit()                     calls OnApplicationQuit on the scripts (the start program's end);
//   EngineLoop.Reset()                    destroys the scene and sets Time back to zero (for tests).
// A frame: Time advances by Time.captureDeltaTime (1/60 s unless set) times timeScale; Start for new enabled scripts;
// FixedUpdate steps (Time.fixedDeltaTime) with WaitForFixedUpdate; Update; coroutines; LateUpdate; WaitForEndOfFrame; Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	internal static class Magic
	{
		public const int Awake = 0, OnEnable = 1, Start = 2, FixedUpdate = 3, Update = 4, LateUpdate = 5, OnDisable = 6, OnDestroy = 7, OnApplicationQuit = 8;
		static readonly string[] names = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy", "OnApplicationQuit" };
		static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();

		public static MethodInfo[] For(Type type)
		{
			lock (cache)
			{
				if (cache.TryGetValue(type, out var found)) return found;
				var methods = new MethodInfo[names.Length];
				for (int i = 0; i < names.Length; i++)
					for (Type t = type; t != null && t != typeof(Component) && methods[i] == null; t = t.BaseType)
						methods[i] = t.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				return cache[type] = methods;
			}
		}
	}

	public static class EngineLoop
	{
		static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static float fixedAccumulator;

		// Only components that have magic methods take part in the frame.
		internal static void Register(Component c) { c.magic = Magic.For(c.GetType()); if (c.magic.Any(m => m != null)) components.Add(c); }
		internal static void Unregister(Component c) { components.Remove(c); }

		internal static void Call(Component c, int which)
		{
			if (c.magic == null || c.magic[which] == null) return;
			object result = Invoke(c, c.magic[which], null);
			if (result is IEnumerator routine && c is MonoBehaviour mb && !c.destroyed) mb.StartCoroutine(routine);
		}

		// Calls a script's method; an exception is logged and the frame goes on, as in Unity.
		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		public static void Frame()
		{
			Time.Advance();
			StartPending();
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Each(Magic.FixedUpdate);
				RunCoroutines(Coroutine.Phase.Fixed);
			}
			Each(Magic.Update);
			RunCoroutines(Coroutine.Phase.Update);
			Each(Magic.LateUpdate);
			RunCoroutines(Coroutine.Phase.EndOfFrame);
			DestroyDue();
		}

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }
		public static void RunFor(float seconds) { float end = Time.unscaledTime + seconds - 1E-5f; while (Time.unscaledTime < end) Frame(); }
		public static void RunRealtime(float seconds)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			float end = Time.unscaledTime + seconds - 1E-5f;
			double due = 0;
			while (Time.unscaledTime < end)
			{
				Frame();
				due += Time.unscaledDeltaTime;
				int wait = (int)((due - clock.Elapsed.TotalSeconds) * 1000);
				if (wait > 0) Thread.Sleep(wait);
			}
		}
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !done(); i++) Frame();
			return done();
		}

		public static void Reset()
		{
			foreach (var go in GameObject.all.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			GameObject.all.Clear();
			components.Clear();
			coroutines.Clear();
			doomed.Clear();
			fixedAccumulator = 0f;
			Time.Reset();
		}

		public static void Quit()
		{
			foreach (var c in components.ToArray()) if (c.awoken && !c.destroyed) Call(c, Magic.OnApplicationQuit);
		}

		static void StartPending()
		{
			foreach (var c in components.ToArray())
				if (c.live && !c.started && !c.destroyed) { c.started = true; Call(c, Magic.Start); }
		}

		static void Each(int which)
		{
			foreach (var c in components.ToArray())
			{
				if (!c.live || c.destroyed || c.magic[which] == null && c.started) continue;
				if (!c.started) { c.started = true; Call(c, Magic.Start); if (!c.live || c.destroyed) continue; }
				Call(c, which);
			}
		}

		static void RunCoroutines(Coroutine.Phase phase)
		{
			foreach (var co in coroutines.ToArray()) if (!co.done && co.Ready(phase)) co.Step();
			coroutines.RemoveAll(co => co.done);
		}

		internal static void QueueDestroy(Object obj, float delay) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		static void DestroyDue()
		{
			var due = doomed.Where(d => d.Value <= Time.time + 1E-5f).ToList();
			doomed.RemoveAll(due.Contains);
			foreach (var d in due) DestroyNow(d.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				var tree = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
				var parts = tree.SelectMany(g => g.components).ToList();
				foreach (var c in parts) { c.destroying = true; c.RefreshState(); }
				foreach (var c in parts) if (c.awoken) Call(c, Magic.OnDestroy);
				foreach (var c in parts) Remove(c);
				go.transform.SetParent(null, false);
				foreach (var g in tree) { g.destroyed = true; GameObject.all.Remove(g); }
			}
			else if (obj is Transform t) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject '" + t.name + "' instead.");
			else if (obj is Component c)
			{
				c.destroying = true;
				c.RefreshState();
				if (c.awoken) Call(c, Magic.OnDestroy);
				c.owner.components.Remove(c);
				Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Remove(Component c)
		{
			if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			c.destroyed = true;
			Unregister(c);
		}
	}
}
