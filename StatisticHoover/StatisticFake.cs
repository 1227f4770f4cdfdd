/*
 * Implements IStatistic by writing each property and event to the Unity console instead of sending
 * it anywhere.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StatisticHoover
{
	public class StatisticFake : IStatistic
	{
		/// <summary>
		/// Nothing is sent, so the track and the url go unused.
		/// </summary>
		public StatisticFake(LogTrack trackLog, string url)
		{
		}

		public void UserProperty(string nameProperty, string valueProperty)
		{
			Debug.Log($"Statistic property {nameProperty} = {valueProperty}");
		}

		public void ActionEvent(CategoryEvent category, string action)
		{
			Debug.Log($"Statistic {category} {action}");
		}

		public void ActionEvent(CategoryEvent category, string action, Dictionary<string, string> label)
		{
			// Labels print as key=value pairs separated by commas; a null label leaves only the
			// category and the action.
			Debug.Log($"Statistic {category} {action} " + (label == null ? "" : string.Join(", ", label.Select(x => x.Key + "=" + x.Value))));
		}
	}
}
