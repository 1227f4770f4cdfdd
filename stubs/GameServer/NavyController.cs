// Stand-in for the game's HTTP server, controller Navy: a fleet per idNavy.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using NavyData;

namespace GameServer
{
	public static class NavyController
	{
		private static readonly Dictionary<string, NavyDataMessage> navies = new Dictionary<string, NavyDataMessage>();

		public static void Add(Dictionary<string, Func<NameValueCollection, object>> a)
		{
			a["Navy/Info"] = Navy;
			// The attack itself is not played out here: the answer is the fleet as it stands.
			a["Navy/MakeAttack"] = Navy;
		}

		/// <summary>
		/// An unknown navy is made with three ships of shop ship 1.
		/// </summary>
		private static object Navy(NameValueCollection f)
		{
			NavyDataMessage navy;
			if (!navies.TryGetValue(f["idNavy"] ?? "", out navy))
			{
				var ships = new ShipType { IDShopShip = 1 };
				ships.CreateShips(3);
				navies[f["idNavy"] ?? ""] = navy = new NavyDataMessage { Ships = new List<ShipType> { ships }, FuelConsuption = 1 };
			}
			return navy;
		}
	}
}
