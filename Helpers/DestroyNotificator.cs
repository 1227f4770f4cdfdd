/*
 * Raises onDestroy when Unity destroys this component or its GameObject.
 */
using System;
using UnityEngine;

namespace Helpers
{
	public class DestroyNotificator : MonoBehaviour
	{
		public event Action onDestroy;

		private void OnDestroy()
		{
			onDestroy?.Invoke();
		}
	}
}
