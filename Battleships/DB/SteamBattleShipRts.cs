/*
 * Declares a serializable class that has no members.
 */
using System;

namespace Battleships.DB
{
	[Serializable]
	public class SteamBattleShipRts
	{
		
	}
}
