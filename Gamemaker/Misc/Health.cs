/*
 * Tracks hit points between a floor Min, which starts at zero, and a ceiling Max, all three
 * reactive. Increase caps at Max.Value and Decrease stops at Min.Value, so raising Min keeps the
 * amount from dropping below it: with 10 left and Min at 0, Decrease(25) gives 0. Changing Max
 * does not re-clamp Amount.
 */
using System;
using UniRx;
using UnityEngine;

namespace Gamemaker.Misc
{
	public class Health
	{
		[Serializable]
		public class HealthData
		{
			public float startAmount;
			public float maxAmount;
		}

		public ReactiveProperty<float> Amount { get; private set; }
		public ReactiveProperty<float> Max { get; private set; }
		public ReactiveProperty<float> Min { get; private set; }

		/// <summary>
		/// Amount as a share of Max: 30 of 120 gives 0.25.
		/// </summary>
		public float Amount01 => Max.Value > 0 ? Amount.Value / Max.Value : 0;

		public Health(HealthData data)
		{
			Min = new ReactiveProperty<float>(0);
			Max = new ReactiveProperty<float>(data.maxAmount);
			Amount = new ReactiveProperty<float>(Mathf.Clamp(data.startAmount, 0, data.maxAmount));
		}

		public void Increase(float amount)
		{
			Amount.Value = Mathf.Min(Amount.Value + amount, Max.Value);
		}

		public void Decrease(float amount)
		{
			Amount.Value = Mathf.Max(Amount.Value - amount, Min.Value);
		}
	}
}
