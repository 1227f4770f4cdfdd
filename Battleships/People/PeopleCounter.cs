/*
 * Ties a Counter to its on-screen render and a PeopleHoower aimed at the render's hoover point.
 * Each hoovered amount increases the counter, and the render mirrors the counter's Amount and Max.
 * Activate registers the object, starts the hoower and shows the render. Deactivate undoes the
 * registration and stops the hoower.
 */
using Gamemaker.Misc;
using System;
using UnityEngine;
using UniRx;

namespace Battleships.People
{
	public class PeopleCounter : IDestroy, IDisposable
	{

		public Counter Counter { get; private set; }
		private PeopleCounterData data;

		private PeopleHoower hoower;
		private Players.PeopleCounterRender render;
		public RectTransform Transform { get; private set; }
		public RectTransform HoowerWorldPoint { get => render.HoowerWorldPoint; }

		public PeopleCounter(GameObject model, PeopleCounterData data, Modes.Side side)
		{
			this.data = data;
			// The side is written into the caller's data object before the hoower is built, so the
			// hoower is created with this counter's side.
			this.data.hoowerData.side = side;
			render = new Players.PeopleCounterRender(model, side);


			hoower = new PeopleHoower(this.data.hoowerData, render.HoowerWorldPoint);
			// The handler reads Counter only when it runs, after Counter is assigned below.
			hoower.onHooweredPeople += (f, side1) => Counter.Increase(f);


			Counter = new Counter(data.counterData);
			Counter.Amount.AsObservable().Subscribe(x => render.SetCurrent(Mathf.FloorToInt(x)));
			Counter.Max.AsObservable().Subscribe(x => render.SetMax((int)x));
			var current = Mathf.CeilToInt(Counter.Amount.Value);
			render.SetCurrent(current);
			render.SetMax((int)Counter.Max.Value);
			// The render starts hidden, and Activate shows it.
			render.Hide();
			Transform = render.progressBar.Binding.GetComponent<RectTransform>();
		}

		public void Dispose()
		{
			data = null;
			hoower = null;
			render = null;
		}
		public void Destroy()
		{
			Counter.Destroy();
			hoower?.Destroy();
			render?.Destroy();
			// Destroy finishes with Deactivate, so unregistering and hoower shutdown follow the
			// render's destruction.
			Deactivate();
		}


		public void Activate()
		{
			ObjectCollect.Registry(this);
			hoower.Activate();
			render.Show();
		}
		public void Deactivate()
		{
			ObjectCollect.Unregistry(this);
			hoower.Deactivate();
		}


		[Serializable]
		public class PeopleCounterData
		{
			public Counter.CounterData counterData;
			public PeopleHoower.PeopleHoowerData hoowerData;
		}
	}
}
