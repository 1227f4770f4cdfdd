/*
 * Serializable mode data pairing a ship price list with a base's data.
 */
using Battleships.Baza;
using Battleships.Modes;
using System;

namespace Battleships.DB
{
	[Serializable]
	public class StreamBattleModeData
	{
		public PriceShip[] priceShips;
		public Baza.Baza.BazaData bazaData;
	}
}
