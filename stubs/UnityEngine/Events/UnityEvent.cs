// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
using System;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// Listeners live in a delegate field, so an Instantiate'd component gets a fresh, empty event as in Unity.
	[Serializable]
	public abstract class UnityEventBase
	{
		protected Delegate calls;
		protected void Add(Delegate d) { calls = Delegate.Combine(calls, d); }
		protected void Remove(Delegate d) { calls = Delegate.RemoveAll(calls, d); }
		public void RemoveAllListeners() { calls = null; }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { ((UnityAction)calls)?.Invoke(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { ((UnityAction<T0>)calls)?.Invoke(arg0); }
	}

}
