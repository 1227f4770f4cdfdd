/*
 * Static hub for game logging and analytics: each call forwards its arguments to the matching
 * event for any listeners, and writes a console line only when Verbose is set. Info always writes
 * to the console.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Helpers.Logger
{
	public static class Log
	{
		/// <summary>
		/// When set, events, actions and screens are also written to the console.
		/// </summary>
		public static bool Verbose;

		public static event Action<string> onStateGame;
		public static event Action<string, string, Dictionary<string, string>> onEvent;
		public static event Action<string, string, string> onAddAction;
		public static event Action<string, string, string, int> onAddActionAmount;
		public static event Action<string> onAddResponseError;
		public static event Action<string> onShowScreen;

		public static void Info(string message)
		{
			Debug.Log(message);
		}

		public static void AddEvent(string where, string whatDo, Dictionary<string, string> data = null)
		{
			// where and whatDo are joined by an underscore, e.g. Event Shop_Buy.
			Trace("Event " + where + "_" + whatDo);
			// data may be null and is passed on as it is.
			onEvent?.Invoke(where, whatDo, data);
		}

		public static void AddAction(string where, string whatDo, string label = null)
		{
			// A null label still leaves the trailing separator, as in Action Menu_Open_.
			Trace("Action " + where + "_" + whatDo + "_" + label);
			onAddAction?.Invoke(where, whatDo, label);
		}

		public static void ShowScreen(string name)
		{
			Trace("Show screen " + name);
			onShowScreen?.Invoke(name);
		}

		public static void HideScreen(string name)
		{
			// Only traced; no event is raised for hiding a screen.
			Trace("Hide screen " + name);
		}

		/// <summary>
		/// Called by HTTPWrapper when a request fails.
		/// </summary>
		internal static void ResponseError(string error)
		{
			Trace("Response error " + error);
			onAddResponseError?.Invoke(error);
		}

		private static void Trace(string message)
		{
			if (Verbose)
			{
				Debug.Log(message);
			}
		}
	}
}
