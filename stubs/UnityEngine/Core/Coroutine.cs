// Stand-in for Unity's coroutines: Coroutine, YieldInstruction, the Wait* instructions, CustomYieldInstruction and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// isDone starts out true in this stub, so a coroutine that yields an AsyncOperation
		/// resumes in the next frame's Update step. Unity's AsyncOperation finishes over time,
		/// reports progress, and has allowSceneActivation, priority and a completed event; this
		/// stub has none of these.
		/// </summary>
		public bool isDone { get; internal set; } = true;
		internal void Complete() { isDone = true; }
	}

	// A running routine: a stack of enumerators (a yielded IEnumerator runs nested) and what its top one waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Phase { Fixed, Update, EndOfFrame }
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingFor;
		int yieldFrame;
		float resumeTime;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
		internal void Stop() { done = true; }

		internal bool Ready(Phase phase)
		{
			if (owner.destroyed) { done = true; return false; }
			object w = waitingFor;
			if (w is WaitForFixedUpdate) return phase == Phase.Fixed;
			if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
			if (phase != Phase.Update || Time.frameCount <= yieldFrame) return false;
			if (w is WaitForSeconds) return Time.time >= resumeTime;
			if (w is Coroutine c) return c.done;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		internal void Step()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); done = true; return; }
				if (done) return;
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) { done = true; return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !ReferenceEquals(y, top)) { stack.Push(nested); continue; }
				if (y is Coroutine c && c.done) continue;
				waitingFor = y;
				yieldFrame = Time.frameCount;
				if (y is WaitForSeconds s) resumeTime = Time.time + s.seconds;
				return;
			}
		}
	}
}
