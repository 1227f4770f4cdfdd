// The studio's destroy notice: a component that tells its listeners when its game object is destroyed.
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
