/*
 * Runs an action after a delay, repeat times, on a TaskManager task that Cancel stops.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Helpers
{
	public class Timer
	{
		private TaskManager.Task task;

		public static Timer In(float seconds, Action action, int repeat = 1)
		{
			Timer timer = new Timer();
			timer.task = new TaskManager.Task(Count(seconds, action, repeat));
			return timer;
		}

		public void Cancel()
		{
			task?.Stop();
		}

		private static IEnumerator Count(float seconds, Action action, int repeat)
		{
			float start = Time.time;
			for (int i = 1; i <= repeat; i++)
			{
				// Each deadline is counted from the start, so delays don't drift: 2 seconds with 3
				// repeats fire at 2, 4 and 6.
				while (Time.time < start + seconds * i)
				{
					yield return null;
				}
				action?.Invoke();
			}
		}
	}
}
