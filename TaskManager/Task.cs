using System.Collections;
using UnityEngine;

namespace TaskManager
{
	public class Task
	{
		public delegate void FinishedHandler(bool manual);

		/// <summary>
		/// Raised once when the task ends: manual is true when Stop ended it, false when its routine ran out.
		/// </summary>
		public event FinishedHandler Finished;

		public bool Running { get; private set; }
		public bool Paused { get; private set; }
		public Coroutine Coroutine { get; private set; }

		private readonly IEnumerator routine;
		private static Runner runner;

		/// <summary>
		/// A null routine makes a task that ends on the next frame.
		/// </summary>
		public Task(IEnumerator routine, bool autoStart = true)
		{
			this.routine = routine;
			if (autoStart)
			{
				Start();
			}
		}

		public void Start()
		{
			if (Running)
			{
				return;
			}
			Running = true;
			Paused = false;
			if (runner == null)
			{
				GameObject go = new GameObject("TaskManager");
				go.hideFlags = HideFlags.HideAndDontSave;
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<Runner>();
			}
			Coroutine = runner.StartCoroutine(Run());
		}

		public void Stop()
		{
			if (!Running)
			{
				return;
			}
			Running = false;
			Paused = false;
			if (runner != null)
			{
				runner.StopCoroutine(Coroutine);
				runner.StartCoroutine(Stopped());
			}
			else
			{
				Finished?.Invoke(true);
			}
		}

		/// <summary>
		/// A stopped task reports its end on the next frame, as a task whose routine ran out does,
		/// so a caller may stop tasks while walking a list that their Finished handlers change.
		/// </summary>
		private IEnumerator Stopped()
		{
			yield return null;
			Finished?.Invoke(true);
		}

		public void Pause()
		{
			Paused = true;
		}

		public void Unpause()
		{
			Paused = false;
		}

		/// <summary>
		/// Yield it in a coroutine to wait until the task has ended (stopped or run out).
		/// </summary>
		public IEnumerator WaitFinished()
		{
			while (Running)
			{
				yield return null;
			}
		}

		/// <summary>
		/// The routine starts on the frame after the task, so Finished handlers added just after
		/// construction always hear the end.
		/// </summary>
		private IEnumerator Run()
		{
			yield return null;
			while (Running)
			{
				if (Paused)
				{
					yield return null;
				}
				else if (routine != null && routine.MoveNext())
				{
					yield return routine.Current;
				}
				else
				{
					Running = false;
					Finished?.Invoke(false);
				}
			}
		}

		/// <summary>
		/// Waits a span of game time without a coroutine: poll Waiting() each frame.
		/// </summary>
		public class Wait
		{
			private readonly float end;

			public Wait(float seconds)
			{
				end = Time.time + seconds;
			}

			public bool Waiting()
			{
				return Time.time < end;
			}
		}

		private class Runner : MonoBehaviour
		{
		}
	}
}
