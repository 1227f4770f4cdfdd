/*
 * Contract for a strategy map controller that returns a map's state, attacks a territory with a
 * troop and moves a troop, with every call keyed by map ID.
 */
using StrategyMapData;

namespace StrategyMapWebAPI.Controllers
{
	public interface IStrategyMapController
	{
		MapStateMessage StateMap (int idMap);
		ResultAttackTroop Attack (int idMap, int idTroop, int idTerritory);
		bool MoveTo (int idMap, int idTroop, int idTerritory);
	}
}
