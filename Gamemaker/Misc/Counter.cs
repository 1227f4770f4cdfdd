/*
 * Counts a float between zero and a maximum, and publishes both as reactive properties for
 * subscribers. Increase caps the amount at Max.Value and Decrease stops it at zero. Destroy drops
 * all event handlers and disposes both properties.
 */
using System;
using UniRx;
using UnityEngine;

namespace Gamemaker.Misc
{
	public class Counter : IDestroy
	{
		[Serializable]
		public class CounterData
		{
			public float startAmount;
			public float maxAmount;
		}

		public ReactiveProperty<float> Amount { get; private set; }
		public ReactiveProperty<float> Max { get; private set; }

		/// <summary>
		/// Raised with the amount asked for, before the amount changes.
		/// </summary>
		public event Action<float> onIncrease;
		public event Action<float> onDecrease;

		public Counter(CounterData data)
		{
			Max = new ReactiveProperty<float>(data.maxAmount);
			// The start amount is clamped into 0..max, so a start of 15 with a max of 10 begins at
			// 10.
			Amount = new ReactiveProperty<float>(Mathf.Clamp(data.startAmount, 0, data.maxAmount));
		}

		public void Increase(float amount)
		{
			onIncrease?.Invoke(amount);
			Amount.Value = Mathf.Min(Amount.Value + amount, Max.Value);
		}

		public void Decrease(float amount)
		{
			onDecrease?.Invoke(amount);
			Amount.Value = Mathf.Max(Amount.Value - amount, 0);
		}

		public void Destroy()
		{
			onIncrease = null;
			onDecrease = null;
			Amount.Dispose();
			Max.Dispose();
		}
	}
}
