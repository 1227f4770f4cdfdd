using System;
using System.Collections;
using UnityEngine;

namespace StatisticHoover
{
	public class SessionTimer
	{
		/// <summary>
		/// Every step seconds of play, up to max seconds, calls onDayOne on the day of the first launch, or onDayTwo on
		/// the day after, with the seconds played so far; on other days nothing is reported.
		/// </summary>
		public SessionTimer(int step, int max, Action<int> onDayOne, Action<int> onDayTwo)
		{
			if (!PlayerPrefs.HasKey("SessionTimerFirstDay"))
			{
				PlayerPrefs.SetString("SessionTimerFirstDay", DateTime.UtcNow.Date.ToBinary().ToString());
			}
			DateTime firstDay = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("SessionTimerFirstDay")));
			int day = (DateTime.UtcNow.Date - firstDay).Days;
			Action<int> report = day == 0 ? onDayOne : day == 1 ? onDayTwo : null;
			if (report != null)
			{
				new TaskManager.Task(Count(step, max, report));
			}
		}

		private static IEnumerator Count(int step, int max, Action<int> report)
		{
			for (int time = step; time <= max; time += step)
			{
				yield return new WaitForSeconds(step);
				report(time);
			}
		}
	}
}
