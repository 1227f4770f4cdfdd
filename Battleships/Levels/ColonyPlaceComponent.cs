using Battleships.Modes;
using UnityEngine;

namespace Battleships.Levels
{
	/// <summary>
	/// kind is "Colony" or "BaseColony"; BattleShipsMode builds each side's base on its "BaseColony" place.
	/// </summary>
	public class ColonyPlaceComponent : MonoBehaviour
	{
		public Side side;
		public Side baseType = Side.None;
		public byte level = 1;
		public string kind;
	}
}
