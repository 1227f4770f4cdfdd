/*
 * Per-ship upgrade state: each unit has five slots, each holding a rank and the count of parts
 * fitted toward the next rank.
 */
using System.Collections.Generic;

namespace CommanderData
{
    public class GroupUnitInfo
    {
        public class Unit
        {
            public string id;
            public int expUnblock;
            public Slot defence;
            public Slot speed;
            public Slot rotate;
            public Slot attackSide;
            public Slot capture;

            /// <summary>
            /// Six tags map onto five slots. attack and explosion both return attackSide, so parts
            /// of either tag change the same slot.
            /// </summary>
            public Dictionary<string, Slot> GetDictionary()
            {
                return new Dictionary<string, Slot>
                {
                    {"speed", speed},
                    {"rotate",rotate},
                    {"attack", attackSide},
                    {"captured", capture},
                    {"defence", defence},
                    {"explosion", attackSide}
                };
            }
        }


        public class Slot
        {
            public int currentRank;
            public int countDetails;
        }

        public List<Unit> Units { get; set; }
    }
}
