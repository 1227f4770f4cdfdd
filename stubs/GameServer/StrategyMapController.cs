// Stand-in for the game's HTTP server, controller StrategyMap: a naval battle session on a map from SteamBattleLevelGenerator.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using SteamBattleData;
using SteamBattleLevelGenerator;

namespace GameServer
{
	public static class StrategyMapController
	{
		public static void Add(Dictionary<string, Func<NameValueCollection, object>> a)
		{
			// Both take userID, and idTerritory, which does not change the map here.
			a["StrategyMap/SteamBattleMap"] = Session;
			a["StrategyMap/BattleMapTerritory"] = Session;
		}

		private static object Session(NameValueCollection f)
		{
			return new SteamBattleSessionData
			{
				userID = f["userID"],
				modePlay = ModePlay.PvE,
				levelData = new Generator().Generate(7, 9, 2, 4, 2, 2, true)
			};
		}
	}
}
