/*
 * Sorts ship ids into three groups and draws random ships from a fleet by group. RandomShips picks
 * at most one ship from each group, RandomOneShip picks a different ship from a given group, and
 * GetTypeNumber tells which group an id belongs to. Ids outside the three group lists are never
 * drawn by either picker. Both pickers use the one shared Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StorageSystem;
using Newtonsoft.Json;

namespace CommanderData
{
    public class FleetInfo
    {
        public GroupUnitInfo units;

    }

    public static class FleetData
    {
        public static Dictionary<string, int> availableShip = new Dictionary<string, int>() {
         { "shun",0},
         { "kamikaze",1},
         { "frig",2},
         { "linkor",9},
		 { "occupier",20},
         { "remtoksmall",40},
		 { "pyro",60}
       };

        public static readonly Random random = new Random();
        //part of shuns
        public static List<string> type1Ship = new List<string> { "shun", "occupier" };
        //part of kamikadze
        public static List<string> type2Ship = new List<string> { "kamikaze", "pyro", "remtoksmall" };
        //part of frigates
        public static List<string> type3Ship = new List<string> { "frig", "linkor" };

        /// <summary>
        /// Duplicates are kept when filtering, so a ship listed twice is twice as likely to be
        /// drawn. For the fleet shun, frig, frig, linkor the result has two ids: shun, and then
        /// frig with chance 2/3 or linkor with chance 1/3.
        /// </summary>
        public static List<string> RandomShips(List<string> allFleet)
        {
            List<string> p1 = allFleet.FindAll(x => type1Ship.Contains(x));
            List<string> p2 = allFleet.FindAll(x => type2Ship.Contains(x));
            List<string> p3 = allFleet.FindAll(x => type3Ship.Contains(x));

            List<string> result = new List<string>();
            if (p1 != null && p1.Count > 0)
            {
                result.Add(p1[FleetData.random.Next(0, p1.Count)]);
            }
            if (p2 != null && p2.Count > 0)
            {
                result.Add(p2[FleetData.random.Next(0, p2.Count)]);
            }
            if (p3 != null && p3.Count > 0)
            {
                result.Add(p3[FleetData.random.Next(0, p3.Count)]);
            }
            return result;
        }


        /// <summary>
        /// Groups are checked in order, and an unknown id falls back to 1, so it is treated like a
        /// member of the shun group.
        /// </summary>
        public static int GetTypeNumber(string idShip)
        {
            if (type1Ship.Exists(x => x == idShip))
            {
                return 1;
            }
            if (type2Ship.Exists(x => x == idShip))
            {
                return 2;
            }
            if (type3Ship.Exists(x => x == idShip))
            {
                return 3;
            }
            return 1;
        }

        /// <summary>
        /// Remove drops only the first copy of ignoreShip. For the fleet frig, frig, linkor with
        /// type 3 and ignoreShip frig, the pool is frig, linkor, and either can come back.
        /// </summary>
        public static string RandomOneShip(List<string> allFleet, int changeType, string ignoreShip)
        {
            List<string> p1 = new List<string>();

            switch (changeType)
            {
                case 1:
                    p1 = allFleet.FindAll(x => type1Ship.Contains(x)); break;
                case 2:
                    p1 = allFleet.FindAll(x => type2Ship.Contains(x)); break;
                case 3:
                    p1 = allFleet.FindAll(x => type3Ship.Contains(x)); break;
                default: break;
            }

            p1.Remove(ignoreShip);
            // A changeType outside 1 to 3, or a group with no other ship, lands here and returns
            // ignoreShip itself.
            if(p1.Count == 0)
            {
                return ignoreShip;
            }

            if (p1.Count == 1)
            {
                return p1[0];
            }
            string result = "";
            if (p1 != null && p1.Count > 0)
            {
                result = p1[FleetData.random.Next(0, p1.Count)];
            }

            return result;
        }
    }
}
