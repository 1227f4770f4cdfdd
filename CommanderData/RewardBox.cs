/*
 * Builds the random contents of a reward box as a list of ship parts with counts, and maps a
 * fight-win total to a rank from 1 to 5. The constructor picks a base count from a per-rank table
 * for the given box type, or derives it from the rank itself for type 3. It then draws that many
 * parts, using cumulative percentage thresholds to choose each part's ID. A separate plain class
 * holds a user ID with two social link strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace CommanderData
{
    public class RewardBox
    {
        /// <summary>
        /// Names of the box types that the constructor switches on.
        /// </summary>
        public enum BoxType { Wood = 0, Metal = 1 }

        /// <summary>
        /// Filled by the constructor. Each drawn part appears once, and repeat draws raise its
        /// Count, so parts never drawn are absent. Stays empty for types 2 and 3 with rank 0, and
        /// for unknown types.
        /// </summary>
        public List<PartShipData> parts = new List<PartShipData>();

        /// <summary>
        /// Ascending win thresholds, one per rank. Index 0 is rank 1.
        /// </summary>
        public static List<int> ranks = new List<int>(){
            0,
            34,
            115,
            242,
            460,
        };
        /// <summary>
        /// One row of a box table. The constructor uses each max field as the middle of three
        /// possible counts, so a box can hold more than the value stored here.
        /// </summary>
        private class RankData
        {
            public int rank;
            public int maxUsuallPart;
            public int maxRarePart;
        }
        
        /// <summary>
        /// Cumulative upper bounds for a roll of 0 to 99, read in the order listed. A roll of 0–35
        /// gives defence (36%), 36–65 attack (30%), 66–70 explosion (5%) and 71–99 captured (29%).
        /// The last bound is at least 99, so every roll finds a key.
        /// </summary>
        private Dictionary<string, int> simpleChance = new Dictionary<string, int>(){
            {"defence", 35},
            {"attack", 65},
            {"explosion", 70},
            {"captured", 100},
        };
        /// <summary>
        /// Same scheme for rare parts: a roll of 0–50 gives speed (51%) and 51–99 rotate (49%).
        /// </summary>
        private Dictionary<string, int> rareChance = new Dictionary<string, int>(){
            {"speed", 50},
            {"rotate", 100},
        };

        /// <summary>
        /// For fightWin 120, thresholds 0, 34 and 115 qualify, the last index is 2, and the rank is
        /// 3. 460 or more gives 5. A negative value matches nothing, so the result is -1 + 1 = 0.
        /// </summary>
        public static int GetRank(int fightWin)
        {
            return ranks.FindLastIndex(x=>x <= fightWin) + 1;
        }

        /// <summary>
        /// Table for type 1 boxes. Every rank has a base of 2 rare parts.
        /// </summary>
        private List<RankData> ranksType1Box = new List<RankData>(){
            new RankData(){
                rank = 1,
                maxRarePart = 2,
                maxUsuallPart = 5,
            },
            new RankData(){
                rank = 2,
                maxRarePart = 2,
                maxUsuallPart = 8,
            },
            new RankData(){
                rank = 3,
                maxRarePart = 2,
                maxUsuallPart = 16,
            },
            new RankData(){
                rank = 4,
                maxRarePart = 2,
                maxUsuallPart = 20,
            },
            new RankData(){
                rank = 5,
                maxRarePart = 2,
                maxUsuallPart = 25,
            }
        };

        /// <summary>
        /// Table for type 0 boxes. These give no rare parts.
        /// </summary>
        private List<RankData> ranksType0Box = new List<RankData>(){
            new RankData(){
                rank = 1,
                maxRarePart = 0,
                maxUsuallPart = 2,
            },
            new RankData(){
                rank = 2,
                maxRarePart = 0,
                maxUsuallPart = 3,
            },
            new RankData(){
                rank = 3,
                maxRarePart = 0,
                maxUsuallPart = 7,
            },
            new RankData(){
                rank = 4,
                maxRarePart = 0,
                maxUsuallPart = 9,
            },
            new RankData(){
                rank = 5,
                maxRarePart = 0,
                maxUsuallPart = 11,
            }
        };

        /// <summary>
        /// type selects the box kind. rank must be 1 to 5 for types 0 and 1, or the table lookup
        /// returns null and reading it throws. For type 3, rank is the total number of parts to
        /// draw.
        /// </summary>
        public RewardBox(int type = 0, int rank = 1)
        {
                // Fresh counters for each box. The draws change Count on these objects directly.
                List<PartShipData> nonRarePart = new List<PartShipData>(){
                new PartShipData(){
                    ID = "defence",
                    Count = 0
                },
                new PartShipData(){
                    ID = "attack",
                    Count = 0
                },
                new PartShipData(){
                    ID = "explosion",
                    Count = 0
                },
                new PartShipData(){
                    ID = "captured",
                    Count = 0
                },
            };
            List<PartShipData> rarepart = new List<PartShipData>(){
                new PartShipData(){
                    ID = "speed",
                    Count = 0
                },
                new PartShipData(){
                    ID = "rotate",
                    Count = 0
                }
            };
            // Seeds from a new Guid instead of the default seed.
            Random rand = new Random(Guid.NewGuid().GetHashCode());
            switch (type)
            {
                case 0:
                    {
                        int randomprecent = rand.Next(0, 100);
                        RankData rank_check = ranksType0Box.FirstOrDefault(x => x.rank == rank);
                        // A roll of 0–32 adds one, 33–65 keeps the base, and 66–99 takes one away.
                        // For rank 3 (base 7), the box gets 8, 7 or 6 parts.
                        int value = (randomprecent<33)?rank_check.maxUsuallPart + 1:((randomprecent<66)?rank_check.maxUsuallPart:rank_check.maxUsuallPart - 1);
                        string namePart = "";
                        for (int i = 0;i<value;i++)
                        {
                            randomprecent = rand.Next(0, 100);
                            // Finds the first threshold at or above the roll. A roll of 68 passes
                            // defence (35) and attack (65), then stops at explosion (70).
                            namePart = simpleChance.FirstOrDefault(x => randomprecent <= x.Value).Key;
                            // The throw below only happens if a chance key has no matching entry
                            // in this list.
                            PartShipData part = nonRarePart.FirstOrDefault(x => x.ID == namePart);
                            if (part == null)
                            {
                                throw new System.Exception("Dont found part ship for reward box !");
                            }
                            part.Count++;
                            // The same object is in both lists, so adding it once is enough; later
                            // Count increases show up in parts.
                            if (!parts.Contains(part))
                            {
                                parts.Add(part);
                            }
                        }
                    }
                    return;
                case 1:
                    {
                        int randomprecent = rand.Next(0, 100);
                        RankData rank_check = ranksType1Box.FirstOrDefault(x => x.rank == rank);
                        // Type 1 moves the usual count by 2 and the rare count by 1. For rank 1
                        // that gives 7, 5 or 3 usual parts and 3, 2 or 1 rare parts, each set by
                        // its own roll.
                        int usual = (randomprecent<33)?rank_check.maxUsuallPart + 2:((randomprecent<66)?rank_check.maxUsuallPart:rank_check.maxUsuallPart - 2);
                        randomprecent = rand.Next(0, 100);
                        int rare = (randomprecent<33)?rank_check.maxRarePart + 1:((randomprecent<66)?rank_check.maxRarePart:rank_check.maxRarePart - 1);
                        string namePart = "";
                        for (int i = 0;i<usual;i++)
                        {
                            randomprecent = rand.Next(0, 100);
                            namePart = simpleChance.FirstOrDefault(x => randomprecent <= x.Value).Key;
                            PartShipData part = nonRarePart.FirstOrDefault(x => x.ID == namePart);
                            if (part == null)
                            {
                                throw new System.Exception("Dont found part ship for reward box !");
                            }
                            part.Count++;
                            if (!parts.Contains(part))
                            {
                                parts.Add(part);
                            }
                        }
                        for (int i = 0;i<rare;i++)
                        {
                            randomprecent = rand.Next(0, 100);
                            namePart = rareChance.FirstOrDefault(x => randomprecent <= x.Value).Key;
                            PartShipData part = rarepart.FirstOrDefault(x => x.ID == namePart);
                            if (part == null)
                            {
                                throw new System.Exception("Dont found part ship for reward box !");
                            }
                            part.Count++;
                            if (!parts.Contains(part))
                            {
                                parts.Add(part);
                            }
                        }
                    }

                    return;
                // Type 2 returns an empty box.
                case 2:
                    return;
                case 3: 
                    {
                        // Integer division gives the smaller half to usual parts. For rank 5, that
                        // is 2 usual and 3 rare. A rank of 0 or below runs neither loop.
                        int usual = rank/2;
                        int rare = rank - usual;
                        string namePart = "";
                        for (int i = 0;i<usual;i++)
                        {
                            int randomprecent = rand.Next(0, 100);
                            namePart = simpleChance.FirstOrDefault(x => randomprecent <= x.Value).Key;
                            PartShipData part = nonRarePart.FirstOrDefault(x => x.ID == namePart);
                            if (part == null)
                            {
                                throw new System.Exception("Dont found part ship for reward box !");
                            }
                            part.Count++;
                            if (!parts.Contains(part))
                            {
                                parts.Add(part);
                            }
                        }
                        for (int i = 0;i<rare;i++)
                        {
                            int randomprecent = rand.Next(0, 100);
                            namePart = rareChance.FirstOrDefault(x => randomprecent <= x.Value).Key;
                            PartShipData part = rarepart.FirstOrDefault(x => x.ID == namePart);
                            if (part == null)
                            {
                                throw new System.Exception("Dont found part ship for reward box !");
                            }
                            part.Count++;
                            if (!parts.Contains(part))
                            {
                                parts.Add(part);
                            }
                        }
                    }
                    return;
                default: 
                    return;
            }
        }
    }
    /// <summary>
    /// Holds a user ID and two social link strings. Nothing in this class checks or fills them.
    /// </summary>
    public class SocialLink
    {
        public string IDUser { get; set; }
        public string Facebook { get; set; }
        public string Googlegame { get; set; }
    }
}
