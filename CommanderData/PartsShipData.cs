/*
 * Tracks stacks of ship parts and the rules for fitting them into unit slots. PartShipUtils holds
 * per-tag tables of the parts needed for each rank and the cost of fitting. SetupPart moves one
 * part from a stack into a slot and reports when the slot is full, UpRank then raises the rank and
 * clears the count, and UnsetupPart reverses one fit, stepping a rank down when needed. CheckSlots
 * builds missing slots and clamps ranks to the table lengths.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CommanderData
{
    public class PartShipData
    {
        
        public string ID { get; set; }
        public int Count { get; set; }
    }


    public class PartShipUtils
    {
        private static PartShipUtils me = null;
        public static PartShipUtils Instance
        {
            get
            {
                if (me == null)
                {
                    me = new PartShipUtils();
                }
                return me;
            }
        }

        /// <summary>
        /// Fills the static tables with Add, so a second constructor call throws on the repeated
        /// keys. Create it only through Instance; the tables stay empty until then.
        /// </summary>
        public PartShipUtils()
        {
            countMaxPartsForNextRank.Add("speed", speedandRotationDetails);
            countMaxPartsForNextRank.Add("rotate", speedandRotationDetails);
            countMaxPartsForNextRank.Add("defence", attackAndDefenceDetails);
            countMaxPartsForNextRank.Add("attack", attackAndDefenceDetails);
            countMaxPartsForNextRank.Add("explosion", explosionDetails);
            countMaxPartsForNextRank.Add("captured", captureDetails);

            costSetupPart.Add("speed", 400);
            costSetupPart.Add("rotate", 400);
            costSetupPart.Add("defence", 200);
            costSetupPart.Add("attack", 200);
            costSetupPart.Add("explosion", 200);
            costSetupPart.Add("captured", 200);
        }

        /// <summary>
        /// Entry i is the number of parts that fills rank i+1, so the array length is the top rank:
        /// 20 for these tags, 5 for speed and rotate.
        /// </summary>
        public static int[] explosionDetails = new int[] { 2, 3, 4, 6, 8, 12, 13, 16, 18, 21, 25, 25, 25, 25, 25, 26, 32, 38, 40, 40 };
        public static int[] attackAndDefenceDetails = new int[] { 2, 3, 4, 6, 8, 12, 13, 16, 18, 21, 25, 25, 25, 25, 25, 26, 32, 38, 40, 40 };
        public static int[] speedandRotationDetails = new int[] { 3, 9, 12, 18, 30 };
        public static int[] captureDetails = new int[] { 2, 3, 4, 6, 8, 12, 13, 16, 18, 21, 25, 25, 25, 25, 25, 26, 32, 38, 40, 40 };

        public static Dictionary<string, int[]> countMaxPartsForNextRank = new Dictionary<string, int[]>();

        public static Dictionary<string, int> costSetupPart = new Dictionary<string, int>();
        private static Dictionary<int, int> rankPartsForOldUser = new Dictionary<int, int>() {
            { 0, 5000 },
            { 2, 20000 },
            { 4, 50000 },
            { 7, 100000 },
            { 10, 10000000 } };

        public int CostSetupPart(string tagPart)
        {
            if (costSetupPart.ContainsKey(tagPart))
            {
                return costSetupPart[tagPart];
            }
            return 0;
        }

        /// <summary>
        /// The ship id is not used. The top rank is the table length, or -1 for an unknown slot
        /// tag.
        /// </summary>
        public int MaxRankForSlot(string ship, string slot)
        {
            if (countMaxPartsForNextRank.ContainsKey(slot))
            {
                return countMaxPartsForNextRank[slot].Length;
            }

            return -1;
        }

        /// <summary>
        /// Rank is 1-based, so rank 2 for speed reads entry 1 and gives 9. Past the top rank it
        /// returns -1, and a rank below 1 indexes before the array and throws.
        /// </summary>
        public int MaxPartsForRank(string ship, string slot, int rank)
        {
            if(countMaxPartsForNextRank.ContainsKey(slot))
            {
                int[] parts = countMaxPartsForNextRank[slot];
                if(parts.Length > rank - 1)
                {
                    return parts[rank - 1];
                }
            }

            return -1;
        }

        public bool UnsetupPart(PartShipData part, GroupUnitInfo.Unit unit)
        {
            if(part == null)
            {
                return false;
            }

            // Explosion parts fit only a unit whose id is kamikaze, in any letter case.
            if(unit.id.ToLower() != "kamikaze" && part.ID == "explosion")
            {
                return false;
            }

            // part.ID must be one of the GetDictionary tags, or the indexer throws
            // KeyNotFoundException.
            GroupUnitInfo.Slot slot = unit.GetDictionary()[part.ID];

            // Takes back a fitted part if there is one; at rank 0 with none fitted there is
            // nothing to remove. Otherwise the rank drops and the slot is left one part short of a
            // full rank: defence at rank 3 with no parts becomes rank 2 with 4 - 1 = 3 parts.
            if(slot.countDetails > 0)
            {
                slot.countDetails--;
            }
            else if(slot.currentRank == 0)
            {
                return false;
            }
            else
            {
                int maxPart = this.MaxPartsForRank(unit.id, part.ID, slot.currentRank);
                slot.countDetails = maxPart - 1;
                slot.currentRank--;
            }

            part.Count += 1;
            return true;
        }

        public bool SetupPart(PartShipData part, GroupUnitInfo.Unit unit, Action<int> newRank = null)
        {
            if(part == null)
            {
                return false;
            }

            if(unit.id.ToLower() != "kamikaze" && part.ID == "explosion")
            {
                return false;
            }

            // With an empty stack nothing changes, yet the method still returns true. False means
            // a null part, a barred explosion part, a missing slot, a slot at top rank or a slot
            // already full.
            if (part.Count > 0)
            {
                GroupUnitInfo.Slot slot = unit.GetDictionary()[part.ID];

                if(slot == null)
                {
                    return false;
                }

                if (slot.currentRank >= PartShipUtils.Instance.MaxRankForSlot(unit.id, part.ID))
                    return false;

                int complite = PartShipUtils.Instance.MaxPartsForRank(unit.id, part.ID, slot.currentRank+1);
                if (slot.countDetails >= complite)
                {
                    return false;
                }

                slot.countDetails += 1;
                part.Count -= 1;

                // The rank is not raised here: the callback gets the old rank, and UpRank performs
                // the promotion. Speed at rank 1 with 8 parts needs 9, so this fit reaches 9 and
                // calls newRank(1).
                if (slot.countDetails >= complite)
                {
                    if (newRank != null)
                        newRank(slot.currentRank);
                }
                
            }
            return true;
        }

        public int UpRank(GroupUnitInfo.Unit unit, string partTag)
        {
            GroupUnitInfo.Slot slot = unit.GetDictionary()[partTag];

            // Returns 0 when the slot is not full or is at top rank, where the lookup gives -1. A
            // real new rank is at least 1, so 0 is unambiguous.
            int complite = PartShipUtils.Instance.MaxPartsForRank(unit.id, partTag, slot.currentRank + 1);
            if (complite < 0)
                return 0;
            if (slot.countDetails >= complite)
            {
                slot.currentRank++;
                slot.countDetails = 0;
                return slot.currentRank;
            }

            return 0;
        }

        public static void CheckSlots(GroupUnitInfo units, int expPlayer)
        {
            foreach(var unit in units.Units)
            {
                int maxParamSpeed = PartShipUtils.Instance.MaxRankForSlot(unit.id, "speed");
                int maxParamRotate = PartShipUtils.Instance.MaxRankForSlot(unit.id, "rotate");
                int maxParamCapt = PartShipUtils.Instance.MaxRankForSlot(unit.id, "captured");
                int maxParamDef = PartShipUtils.Instance.MaxRankForSlot(unit.id, "defence");
                int maxParamAtt = PartShipUtils.Instance.MaxRankForSlot(unit.id, "attack");
                int maxParamExplo = PartShipUtils.Instance.MaxRankForSlot(unit.id, "explosion");

                // A null speed slot marks a unit saved without slots. Speed, capture and rotate
                // start at rank 0, while defence and attack start at a rank set by experience;
                // explosion needs no slot since it maps to attackSide.
                if (unit.speed == null)
                {
                    rankPartsForOldUser.DefaultIfEmpty();
                    // Takes the key of the first threshold above the player's experience. 30000
                    // passes 5000 and 20000 and stops at 50000, giving rank 4; 3000 gives rank 0.
                    // At 10000000 or more nothing matches, and the default key 0 is used.
                    var find = rankPartsForOldUser.FirstOrDefault(x => x.Value > expPlayer);
                    int maxRank = find.Key;
                    unit.speed = new GroupUnitInfo.Slot { countDetails = 0, currentRank = 0 };
                    unit.capture = new GroupUnitInfo.Slot { countDetails = 0, currentRank = 0 };
                    unit.defence = new GroupUnitInfo.Slot { countDetails = 0, currentRank = maxRank };
                    unit.rotate = new GroupUnitInfo.Slot { countDetails = 0, currentRank = 0 };
                    unit.attackSide = new GroupUnitInfo.Slot { countDetails = 0, currentRank = maxRank };

                }
                else
                {
                    // Existing slots are only clamped down to the table length; countDetails is
                    // left as it is.
                    if(unit.speed.currentRank > maxParamSpeed)
                    {
                        unit.speed.currentRank = maxParamSpeed;
                    }

                    if(unit.rotate.currentRank > maxParamRotate)
                    {
                        unit.rotate.currentRank = maxParamRotate;
                    }

                    if(unit.defence.currentRank > maxParamDef)
                    {
                        unit.defence.currentRank = maxParamDef;
                    }

                    if(unit.capture.currentRank > maxParamCapt)
                    {
                        unit.capture.currentRank = maxParamCapt;
                    }

                    if(unit.attackSide.currentRank > maxParamAtt)
                    {
                        unit.attackSide.currentRank = maxParamAtt;
                    }
                }
            }
        }
    }
}
