// The studio's receiver of animation events: a screen's animation clips call OnAnimationEvent with a name ("opened", "closed"...), passed to every listener in events.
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
