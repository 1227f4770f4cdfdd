using System;
using System.Collections;
using UnityEngine;

namespace Helpers
{
	public class Request<T>
	{
		private readonly Func<Action<T>, Action<string>, IEnumerator> call;
		private Action<T> ok;
		private Action<string> error;
		private bool retry;
		private float timeRetry;

		/// <summary>
		/// call makes the request's routine from the ok and error callbacks, e.g. (s, f) => client.GET(s, f).
		/// </summary>
		public Request(Func<Action<T>, Action<string>, IEnumerator> call)
		{
			this.call = call;
		}

		public Request<T> OnOk(Action<T> ok)
		{
			this.ok += ok;
			return this;
		}

		/// <summary>
		/// With retry the request is sent again timeRetry seconds after each error until it succeeds;
		/// onError hears every error.
		/// </summary>
		public Request<T> OnError(Action<string> onError = null, bool retry = false, float timeRetry = 0)
		{
			error += onError;
			this.retry = retry;
			this.timeRetry = timeRetry;
			return this;
		}

		public TaskManager.Task Run()
		{
			return new TaskManager.Task(Send());
		}

		private IEnumerator Send()
		{
			while (true)
			{
				bool failed = false;
				yield return call(x => ok?.Invoke(x), x =>
				{
					failed = true;
					error?.Invoke(x);
				});
				if (!failed || !retry)
				{
					yield break;
				}
				yield return new WaitForSeconds(timeRetry);
			}
		}
	}
}
