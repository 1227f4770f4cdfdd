/*
 * Contract for statistics back ends: a user property as name and value, and events as category,
 * action and optional labels.
 */
using System.Collections.Generic;

namespace StatisticHoover
{
	public enum CategoryEvent { State, Error }

	public interface IStatistic
	{
		void UserProperty(string nameProperty, string valueProperty);
		void ActionEvent(CategoryEvent category, string action);
		void ActionEvent(CategoryEvent category, string action, Dictionary<string, string> label);
	}
}
