/*
 * A timed, collectable resource tied to a render. Activate registers it with ObjectCollect, starts
 * a frame timer sized from data.timeLife, and routes a click on the render to Take. Take works
 * only in the Life state and reports amount plus ExtAmount with the side. After about half a
 * second it releases the object if onRelease has subscribers, otherwise destroys it. CurrentState
 * publishes each state change.
 */
using System;
using System.Linq;
using UnityEngine;
using Gamemaker.Misc;
using Gamemaker.Patterns.Pool;
using TaskManager;
using UniRx;
using Battleships.Modes;

namespace Battleships.People
{
	public class People : IDisposable, IPoolObject, IDestroy
	{
		public event Action onDestroy;
		public event Action onRelease;
		public event Action onTake;

		public float Amount { get; private set; }
		public float ExtAmount { get; private set; }

		PeopleResourceRender render;
		public ReactiveProperty<State> CurrentState { get; private set; }

		PeopleData data;
		public Side side;
		IDisposable timer;
		public People(PeopleResourceRender render, PeopleData data, Side side)
		{
			this.side = side;
			this.render = render;
			this.data = data;
			CurrentState = new ReactiveProperty<State>(State.Life);
			Amount = this.data.amount;
		}
		public void Destroy()
		{
			timer?.Dispose();
			onDestroy?.Invoke();
			render?.Destroy();
			ObjectCollect.Unregistry(this);
		}
		public void Activate()
		{
			// Seconds become frames using the current frame's deltaTime: timeLife 3 at deltaTime
			// 0.02 gives 150 frames.
			timer = Observable.TimerFrame((int)(data.timeLife / Time.deltaTime)).Subscribe(x =>
			{
				if (CurrentState.Value != State.Release)
					CurrentState.SetValueAndForceNotify(State.Release);

				// With a release listener the object is hidden, its timer disposed and it is
				// unregistered instead of destroyed.
				if (onRelease != null)
				{
					onRelease();
					Deactivate();
				}
				else
				{
					Destroy();
				}
			});	
			if (onRelease != null)
			{
				render.onRelease += () =>
				{
				};
			}
			render.Reset();
			render.Input.Click = (r, eventData) =>
			{
				Take();
			};

			if (CurrentState.Value != State.Life)
				CurrentState.SetValueAndForceNotify(State.Life);

			ObjectCollect.Registry(this);
		}
		/// <summary>
		/// Position and bonus are set before the main Activate, so a later Take reports data.amount
		/// plus this ExtAmount.
		/// </summary>
		public void Activate(Vector3 pos, int extAmount)
		{
			render.Transform.position = pos;
			ExtAmount = extAmount;
			Activate();
		}
		public void Deactivate()
		{
			render?.Hide();
			timer.Dispose();

			ObjectCollect.Unregistry(this);
		}
		public void Take()
		{
			// Only a living object can be taken, so repeated clicks after Taked or Release do
			// nothing.
			if (CurrentState.Value != State.Life)
				return;

			if (CurrentState.Value != State.Taked)
				CurrentState.SetValueAndForceNotify(State.Taked);

			data.onTakeAmountResource?.Invoke(data.amount + ExtAmount, side);
			render.Take(ExtAmount);

			// The life timer is disposed first so it cannot fire a second release or destroy
			// alongside the half-second one.
			timer?.Dispose();
			timer = Observable.TimerFrame((int)((float)0.5 / Time.deltaTime)).Subscribe(x =>
			{
				if (onRelease != null)
				{
					onRelease();
					Deactivate();
				}
				else
				{
					Destroy();
				}
			});

			onTake?.Invoke();
			// Clearing after the call makes onTake subscribers fire once.
			onTake = null;
		}
		public void Dispose()
		{
		}
		public void SetParent(Transform parent)
		{
		}
		public enum State
		{
			Spawn,
			Life,
			Taked,
			Release
		}
		[Serializable]
		public class PeopleData
		{
			public System.Action<float, Side> onTakeAmountResource;
			public Vector3 position;
			public Quaternion rotation;
			public float amount;
			public double timeLife;
		}
	}
}
