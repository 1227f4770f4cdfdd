/*
 * Tracks achievement progress. Init loads a name-keyed table of AchievmentSimple objects. Update
 * takes an achievement name and a user, works out the matching progress value from the user's win
 * count, fleet, base structures or friend list, and passes it to that achievement's Update. The
 * table is static and shared by all callers, so Init has to run before Update can find anything.
 */
using System;
using System.Collections.Generic;
using CommanderData;
using System.Linq;
using Gamemaker.AchievmentSystem;
using UnityEngine;
using Battleships.Users;

using Gamemaker.Patterns.FSM;
using Battleships.Shops;
using Platforms;
using Gamemaker.Misc;
using Battleships.ServerAPI;
using Gamemaker;
using Gamemaker.Advertisement;
using UISystem;
using StatisticHoover;
using System.Reactive.Disposables;
using Battleships.Advertisement;



namespace GameStates
{
	public class AchievmentBatleships
	{
		private static Dictionary<string, AchievmentSimple> achievments = new Dictionary<string, AchievmentSimple>();

		/// <summary>
		/// Clearing first makes a second Init replace the table instead of merging into it.
		/// Dictionary.Add throws if two entries share a Name. The parameter hides the static field,
		/// hence the class-qualified name.
		/// </summary>
		public static void Init(List<AchievmentSimple> achievments)
		{
			AchievmentBatleships.achievments.Clear();

			achievments.ForEach(x => AchievmentBatleships.achievments.Add(x.Name, x));
		}

		public static void Update(string nameAchievment, User user)
		{
			var warshipInfo = user.Info.Value;

			// An unknown name is logged and ignored. A known name with no case below does nothing.
			if (achievments.ContainsKey(nameAchievment) == false)
			{
				UnityEngine.Debug.LogError("Dont found achievment " + nameAchievment);

				return;
			}

			var achievment = achievments[nameAchievment];

			switch (nameAchievment)
			{
				case "FirstWin":
					achievment?.Update(warshipInfo.Stats.FightsWin);

					break;
				case "FirstUpgradeShip":
					// Matches id "shun" case-insensitively and reports 1 only when its attack or
					// defence rank is above 0; otherwise no update is sent.
					if (warshipInfo.Fleet.units.Units.Exists(t => t.id.ToLower() == "shun" && (t.attackSide.currentRank > 0 || t.defence.currentRank > 0)))
					{
						achievment?.Update(1);
					}

					break;
				case "FirstUpgradeIsland":

					achievment?.Update(warshipInfo.Baza.Structures.Count);

					break;

				case "Friend1":

					achievment?.Update(user.friends.Count);

					break;
				case "Friend5":

					achievment?.Update(user.friends.Count);

					break;
				case "Friend10":

					achievment?.Update(user.friends.Count);

					break;
				case "BigFleet":

					achievment?.Update(warshipInfo.Fleet.units.Units.Count);
					break;

				case "Win5":

					achievment?.Update(warshipInfo.Stats.FightsWin);
					break;
				case "Win50":

					achievment?.Update(warshipInfo.Stats.FightsWin);
					break;
				case "Win100":

					achievment?.Update(warshipInfo.Stats.FightsWin);
					break;
				case "Win1000":

					achievment?.Update(warshipInfo.Stats.FightsWin);
					break;

				case "Build12":

					achievment?.Update(warshipInfo.Baza.Structures.Count(x => x.id.Contains("building")));

					break;
				case "BuildCannon8":

					achievment?.Update(warshipInfo.Baza.Structures.Count(x => x.id.Contains("cannon")));

					break;
				case "UpgradeCannon8":

					// Counts cannons whose id contains no "1" anywhere: "cannon2" counts, while
					// "cannon1" and "cannon10" do not.
					achievment?.Update(warshipInfo.Baza.Structures.Count(x => x.id.Contains("cannon") && x.id.Contains("1") == false));

					break;
				case "Build12Fort":

					achievment?.Update(warshipInfo.Baza.Structures.Count(x => x.id.Contains("building7")));

					break;
			}
		}
	}
}
