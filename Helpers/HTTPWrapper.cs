/*
 * Sends one GET or POST to a fixed address with the fields added by AddBody, and hands the result
 * to callbacks. GET, GETJson and POST each return a routine that a coroutine must run; nothing is
 * sent until it is stepped. Send parses the reply, reports the connection state through the static
 * events when notify is set, then calls either ok or error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

namespace Helpers
{
	public class HTTPWrapper
	{
		/// <summary>
		/// Raised with the error when the server can't be reached.
		/// </summary>
		public static event Action<string> noConnect;

		/// <summary>
		/// Raised with the address when the server answers.
		/// </summary>
		public static event Action<string> okConnect;

		private readonly string url;
		private readonly bool notify;
		private readonly Dictionary<string, string> body = new Dictionary<string, string>();

		/// <summary>
		/// Calls {url}/{controller}/{action}. With notify false a failure goes only to the caller's
		/// error callback: no noConnect/okConnect and no logged response error.
		/// </summary>
		public HTTPWrapper(string url, string controller, string action, bool notify = true)
			: this(url.TrimEnd('/') + "/" + controller + "/" + action, notify)
		{
		}

		public HTTPWrapper(string url, bool notify)
		{
			this.url = url;
			this.notify = notify;
		}

		public void AddBody(string key, string value)
		{
			body[key] = value ?? "";
		}

		public IEnumerator GET<T>(Action<T> ok, Action<string> error = null)
		{
			// The query is built when GET is called, so fields added later are not sent; a body of
			// {a: "x y"} gives url?a=x%20y.
			string query = string.Join("&", body.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value)));
			return Send(() => UnityWebRequest.Get(query.Length == 0 ? url : url + "?" + query), ok, error);
		}

		public IEnumerator GETJson<T>(Action<T> ok, Action<string> error = null)
		{
			return GET(ok, error);
		}

		public IEnumerator POST<T>(Action<T> ok, Action<string> error = null)
		{
			return Send(() =>
			{
				// The form is built on the routine's first step, so POST sends the fields present
				// at that moment.
				WWWForm form = new WWWForm();
				foreach (KeyValuePair<string, string> field in body)
				{
					form.AddField(field.Key, field.Value);
				}
				return UnityWebRequest.Post(url, form);
			}, ok, error);
		}

		private IEnumerator Send<T>(Func<UnityWebRequest> make, Action<T> ok, Action<string> error)
		{
			using (UnityWebRequest request = make())
			{
				yield return request.SendWebRequest();
				string fail = null;
				T reply = default(T);
				if (request.result == UnityWebRequest.Result.Success)
				{
					string text = request.downloadHandler.text;
					try
					{
						// A string T takes the raw text; any other T is read as JSON, and a parse
						// error counts as a failure.
						reply = typeof(T) == typeof(string) ? (T)(object)text : JsonConvert.DeserializeObject<T>(text);
					}
					catch (JsonException e)
					{
						fail = e.Message;
					}
				}
				else
				{
					fail = request.error;
				}
				if (notify)
				{
					// Only a connection error means the server was not reached; an HTTP error
					// status or bad JSON still came from the server, so okConnect fires.
					if (request.result == UnityWebRequest.Result.ConnectionError)
					{
						noConnect?.Invoke(fail);
					}
					else
					{
						okConnect?.Invoke(url);
					}
					if (fail != null)
					{
						Logger.Log.ResponseError(url + " " + fail);
					}
				}
				if (fail == null)
				{
					ok?.Invoke(reply);
				}
				else
				{
					error?.Invoke(fail);
				}
			}
		}
	}
}
