/*
 * Passes each animation event's name to every listener in events; walking a copy lets listeners
 * add or remove themselves during the call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Helpers
{
	public class AnimationEventReciever : MonoBehaviour
	{
		public List<Action<string>> events = new List<Action<string>>();

		public void OnAnimationEvent(string name)
		{
			foreach (Action<string> listener in events.ToArray())
			{
				listener?.Invoke(name);
			}
		}
	}
}
