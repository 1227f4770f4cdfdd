/*
 * Read-only queries over the battlefield. The constructor looks up the scene's zone objects by
 * name. The query methods filter ObjectCollect's registered objects by type, "ship" tag and side,
 * and each call builds a new list.
 */
using Battleships.Baza;
using Battleships.Cannons;
using Battleships.Modes;
using Gamemaker.Misc;
using System.Collections.Generic;
using UnityEngine;

namespace Battleships.Players
{
	public class ViewBattlefield
	{
		private GameObject respawnZone1 ;

		private GameObject respawnZone2;

		public GameObject FieldSide2 { get; private set; }
		public GameObject FieldSide1 { get; private set; }
		public GameObject CenterZone { get; private set; }

		public GameObject BeachSide1 { get; private set; }
		public GameObject BeachSide2 { get; private set; }
		public ViewBattlefield()
		{
			// GameObject.Find returns null when no active object has the name, so these properties
			// are null if the zone is missing or inactive.
			BeachSide1 = GameObject.Find("SpawnZonePlayer1(Special)");
			BeachSide2 = GameObject.Find("SpawnZonePlayer2(Special)");
			FieldSide2 = GameObject.Find("FieldZone2(Special)");
			FieldSide1 = GameObject.Find("FieldZone1(Special)");
			CenterZone = GameObject.Find("CenterZone(Special)");
		}
		public List<IShip> Ships(Side side) => ObjectCollect.Gets
			(
			x => x is ITag && (x as ITag).tags.Contains("ship") && x is ISide && (x as ISide).Side == side
			)
			.ConvertAll(x => x as IShip);
		public List<Building> Buildings(Side side) => ObjectCollect.Gets
			(
			x => x is Building && (x as Building).Team.Side.Value == side
			)
			.ConvertAll(x => x as Building);


		public List<IShip> Ships()
		{
			List<IShip> ships;
			// The same tag filter as Ships(side), but ships of every side are included.
			ships = ObjectCollect.Gets(x => x is ITag && (x as ITag).tags.Contains("ship")).ConvertAll(x => x as IShip);
			return ships;
		}

		public List<ColonyCannon> ColonyCannons(Side side)
		{
			// Type and side alone select cannons, with no tag check.
			List<object> objs = ObjectCollect.Gets(x => x is ColonyCannon && (x as ISide).Side==side);

			List<ColonyCannon> cannons = objs.ConvertAll(x => x as ColonyCannon);
			return cannons;
		}


	}
}
