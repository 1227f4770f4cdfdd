/*
 * Holds a building's side as a UniRx ReactiveProperty, so other code can subscribe to ownership
 * changes.
 */
using UniRx;
using Battleships.Modes;

namespace Battleships.Baza
{
	public class Team
	{
		public ReactiveProperty<Side> Side { get; private set; }

		public Team(Side side)
		{
			Side = new ReactiveProperty<Side>(Observable.Empty<Side>(side));
			Side.Value = side;
		}
	}
}
