/*
 * Keeps per-kind win counters in PlayerPrefs and uses them to shift unit ranks, and separately
 * tunes an enemy fleet's ranks against a difficulty level. Each kind's five counters are stored as
 * JSON under "CircleComplexy_" plus the kind. The constructor seeds empty records for three kinds,
 * SaveWin raises counters, UpgradeSlot resets one counter, and UpgradeUnits turns the counters
 * into rank penalties or bonuses. EqualShips ignores the counters: it pulls each matched enemy
 * unit toward the player's ranks, then adjusts the first enemy unit so the rank totals differ by a
 * target value. Counter state lives in PlayerPrefs, reached through the single instance returned
 * by My.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Battleships.UpgraderShips
{
    public class CircleComplexyManager
    {
        /// <summary>
        /// Serialized with JsonUtility through these public fields. Each counts wins since
        /// UpgradeSlot last reset it; UpRank reads attack, defence and captured, while speed and
        /// rotate are only raised and reset here.
        /// </summary>
        private class CircleComplexy
        {
            public int attackWins;
            public int speedWins;
            public int rotateWins;
            public int defenceWins;
            public int capturedWins;
        }

        private static CircleComplexyManager instance;
        /// <summary>
        /// Maps difficulty 1..7 to the wanted value of enemy minus player attack-plus-defence
        /// totals in EqualShips; filled once in the constructor.
        /// </summary>
        private Dictionary<int, int> complexyShips;

        /// <summary>
        /// The first access runs the constructor and so seeds the PlayerPrefs records; later
        /// accesses return the same object.
        /// </summary>
        public static CircleComplexyManager My
        {
            get
            {
                if (instance == null)
                {
                    instance = new CircleComplexyManager();
                }


                return instance;
            }
        }

        /// <summary>
        /// Persisted in PlayerPrefs rather than on the instance, so it outlives the session;
        /// Unity's GetFloat gives 0 for a key never set. Nothing else here reads it.
        /// </summary>
        public float SpeedCollectResourceUser
        {
            get => PlayerPrefs.GetFloat("SpeedCollectResourceLastFight");
            set => PlayerPrefs.SetFloat("SpeedCollectResourceLastFight", value);
        }

        public CircleComplexyManager()
        {
             complexyShips = new Dictionary<int, int>();
             // Higher keys give the enemy a bigger edge: key 1 asks the enemy to trail by 5 rank
             // points, key 7 to lead by 6.
             complexyShips.Add(1,-5);
             complexyShips.Add(2,-3);
             complexyShips.Add(3,-1);
             complexyShips.Add(4,1);
             complexyShips.Add(5,2);
             complexyShips.Add(6,3);
             complexyShips.Add(7,6);
            
            // Create skips kinds that already have a record, so building the manager never wipes
            // saved counters.
            Create("shun");
            Create("frig");
            Create("kamikaze");
        }

        /// <summary>
        /// A win raises every counter for the three tracked kinds and for any other kind that
        /// already has a record.
        /// </summary>
        public void SaveWin()
        {
            Save("shun");
            Save("frig");
            Save("kamikaze");
            foreach (var kind in new[] { "pyro", "occupier", "linkor", "remtoksmall" })
            {
                if (PlayerPrefs.HasKey("CircleComplexy_" + kind)) Save(kind);
            }
        }

        /// <summary>
        /// Loads the record or starts from zeros, raises all five counters by one and writes it
        /// back, so a new kind ends with 1 in each counter.
        /// </summary>
        private void Save(string kindShip)
        {
            CircleComplexy circleComplexy;
            if (PlayerPrefs.HasKey("CircleComplexy_" + kindShip))
            {
                circleComplexy =
                    JsonUtility.FromJson<CircleComplexy>(PlayerPrefs.GetString("CircleComplexy_" + kindShip));
            }
            else
            {
                circleComplexy = new CircleComplexy();
            }

            circleComplexy.attackWins++;
            circleComplexy.capturedWins++;
            circleComplexy.defenceWins++;
            circleComplexy.rotateWins++;
            circleComplexy.speedWins++;

            PlayerPrefs.SetString("CircleComplexy_" + kindShip, JsonUtility.ToJson(circleComplexy));
        }

        /// <summary>
        /// Resets one slot's counter, which sends that slot back to the -2 penalty in UpRank until
        /// wins build up again. Only this method lowercases the kind before forming the key; the
        /// others use their literals as given.
        /// </summary>
        public void UpgradeSlot(string typeSlot, string kindShip)
        {
            var kindShipLower = kindShip.ToLower();
            var circleComplexy =
                JsonUtility.FromJson<CircleComplexy>(PlayerPrefs.GetString("CircleComplexy_" + kindShipLower));
            if (circleComplexy != null)
            {
                // An unknown typeSlot changes no counter, but the record is still written back.
                switch (typeSlot)
                {
                    case "attack":
                        circleComplexy.attackWins = 0;
                        break;
                    case "defence":
                        circleComplexy.defenceWins = 0;
                        break;
                    case "captured":
                        circleComplexy.capturedWins = 0;
                        break;
                    case "speed":
                        circleComplexy.speedWins = 0;
                        break;
                    case "rotate":
                        circleComplexy.rotateWins = 0;
                        break;
                }
            }
            else
            {
                // When nothing parses, a zeroed record is stored, so the kind starts with every
                // counter at 0.
                circleComplexy = new CircleComplexy();
            }

            PlayerPrefs.SetString("CircleComplexy_" + kindShipLower, JsonUtility.ToJson(circleComplexy));
        }

        public void UpgradeUnits(List<CommanderData.GroupUnitInfo.Unit> units)
        {
            // Each kind is looked up by exact id and only the first match changes; kinds missing
            // from the list give null and are skipped inside UpRank.
            UpRank(units.FirstOrDefault(x => x.id == "shun"), "shun");
            UpRank(units.FirstOrDefault(x => x.id == "frig"), "frig");
            UpRank(units.FirstOrDefault(x => x.id == "kamikaze"), "kamikaze");
            UpRank(units.FirstOrDefault(x => x.id == "pyro"), "pyro");
            UpRank(units.FirstOrDefault(x => x.id == "occupier"), "occupier");
            UpRank(units.FirstOrDefault(x => x.id == "linkor"), "linkor");
            UpRank(units.FirstOrDefault(x => x.id == "remtoksmall"), "remtoksmall");
        }

        public void EqualShips(List<CommanderData.GroupUnitInfo.Unit> unitsP1,
            List<CommanderData.GroupUnitInfo.Unit> unitsP2, int complexy)
        {
            // Difficulty is shifted up by one and kept within 1..7, the dictionary keys. For
            // example, 0 becomes 1, which gives -5, and 9 becomes 7, which gives 6.
            complexy++;
            if (complexy < 1) complexy = 1;
            if (complexy >= complexyShips.Count) complexy = complexyShips.Count;

            // From here complexy holds the target value of enemy total minus player total, not the
            // difficulty level. Only unitsP2 is changed; unitsP1 is just read.
            complexy = complexyShips[complexy];



            foreach (var u in unitsP1)
            {
                // Only enemy units whose id matches a player unit are adjusted in this loop;
                // unmatched enemy units keep their ranks but still count in the totals below.
                var pu = unitsP2.FirstOrDefault(x => x.id == u.id);
                if(pu==null) continue;

                var rankEnemyElement = pu.attackSide.currentRank + pu.defence.currentRank;
                var rankMainPlayerElement = u.attackSide.currentRank + u.defence.currentRank;

                // A combined gap beyond 8 either way is cut to exactly 8 by putting both enemy
                // slots 4 from the player's. Example: player 5+5=10, enemy 12+8=20, gap 10, so the
                // enemy becomes 9+9=18, gap 8. A gap of 8 or less is left alone.
                var differ = rankEnemyElement - rankMainPlayerElement;
                if (differ < -8)
                {
                    pu.attackSide.currentRank = u.attackSide.currentRank - 4;
                    pu.defence.currentRank = u.defence.currentRank - 4;
                }

                if (differ > 8)
                {
                    pu.attackSide.currentRank = u.attackSide.currentRank + 4;
                    pu.defence.currentRank = u.defence.currentRank + 4;
                }

                // Rotate, speed and capture are each set one rank from the player's, on the side
                // where the enemy already was; equal ranks stay equal. Example: player speed 3,
                // enemy 7 gives enemy 4.
                if (pu.rotate.currentRank - u.rotate.currentRank < 0)
                {
                    pu.rotate.currentRank = u.rotate.currentRank - 1;
                }
                else if (pu.rotate.currentRank - u.rotate.currentRank > 0)
                    pu.rotate.currentRank = u.rotate.currentRank + 1;

                if (pu.speed.currentRank - u.speed.currentRank < 0)
                {
                    pu.speed.currentRank = u.speed.currentRank - 1;
                }
                else if (pu.speed.currentRank - u.speed.currentRank > 0)
                    pu.speed.currentRank = u.speed.currentRank + 1;

                if (pu.capture.currentRank - u.capture.currentRank < 0)
                {
                    pu.capture.currentRank = u.capture.currentRank - 1;
                }
                else if (pu.capture.currentRank - u.capture.currentRank > 0)
                    pu.capture.currentRank = u.capture.currentRank + 1;
            }


            // Totals cover every unit in each list, matched or not, so extra enemy units shift the
            // result.
            var allRank = unitsP1.Sum(x => x.attackSide.currentRank + x.defence.currentRank);
            var allRankEnemy = unitsP2.Sum(x => x.attackSide.currentRank + x.defence.currentRank);
            var current = allRankEnemy - allRank;
            // The whole gap lands on unitsP2[0], which must exist whenever the totals miss the
            // target. Attack gets half rounded up and defence half rounded down, so together they
            // add the gap exactly; the +1000 terms cancel. Example: target 3, current -2, gap 5,
            // attack +3, defence +2, new current 3.
            if (current != complexy)
            {
                if (current < complexy)
                {
                    unitsP2[0].attackSide.currentRank += Mathf.CeilToInt(Mathf.Abs(complexy+1000 - (current+1000))*0.5f);
                    unitsP2[0].defence.currentRank += Mathf.FloorToInt(Mathf.Abs(complexy+1000- (current+1000))*0.5f);
                }

                // Same split when the enemy leads by too much: current 10, target 6 takes 2 from
                // attack and 2 from defence.
                if (current > complexy)
                {
                    unitsP2[0].attackSide.currentRank -= Mathf.CeilToInt(Mathf.Abs(current+1000 - (complexy+1000))*0.5f);
                    unitsP2[0].defence.currentRank -= Mathf.FloorToInt(Mathf.Abs(current+1000 - (complexy+1000))*0.5f);
                }
            }


            // The cap of 20 comes after balancing, so a capped unit leaves the enemy total under
            // the target; no lower bound is applied.
            unitsP2.ForEach(x =>
            {
                if (x.attackSide.currentRank > 20)
                {
                    x.attackSide.currentRank = 20;
                }

                if (x.defence.currentRank > 20)
                {
                    x.defence.currentRank = 20;
                }
            });

            

        }

        private void Create(string kindShip)
        {
            if (!PlayerPrefs.HasKey("CircleComplexy_" + kindShip))
            {
                var circleComplexy = new CircleComplexy();
                PlayerPrefs.SetString("CircleComplexy_" + kindShip, JsonUtility.ToJson(circleComplexy));
            }
        }

        /// <summary>
        /// Rank change by counter: 0 wins gives -2, 1 win -1, 2 wins nothing, 3 or 4 wins +2 and 5
        /// or more +4, the bonuses only while the rank is below 21. occupier and remtoksmall use
        /// capturedWins on capture only; every other kind uses attackWins on attack and defenceWins
        /// on defence.
        /// </summary>
        private void UpRank(CommanderData.GroupUnitInfo.Unit unit, string kindShip)
        {
            if(unit==null ) return;
            var circleComplexy =
                JsonUtility.FromJson<CircleComplexy>(PlayerPrefs.GetString("CircleComplexy_" + kindShip));
            // A record that does not parse leaves the unit unchanged.
            if (circleComplexy == null)
            {
                return;
            }

            if (kindShip == "occupier" || kindShip == "remtoksmall")
            {
                if (circleComplexy.capturedWins == 0)
                {
                    unit.capture.currentRank -= 2;
                }

                if (circleComplexy.capturedWins == 1)
                {
                    unit.capture.currentRank--;
                }

                // The test uses the rank before the bonus, so 19 with 5 wins becomes 23, while 21
                // or more gets nothing.
                if(unit.capture.currentRank < 21)
                {
                    if (circleComplexy.capturedWins >= 3 && circleComplexy.capturedWins < 5)
                    {
                        unit.capture.currentRank += 2;
                    }
                    if ( circleComplexy.capturedWins >= 5)
                    {
                        unit.capture.currentRank += 4;
                    }
                }
            }
            else
            {
                if (circleComplexy.attackWins == 0)
                {
                    unit.attackSide.currentRank -= 2;
                }

                if (circleComplexy.attackWins == 1)
                {
                    unit.attackSide.currentRank--;
                }

                if (unit.attackSide.currentRank < 21)
                {
                    if (circleComplexy.attackWins >= 3 && circleComplexy.attackWins < 5)
                    {
                        unit.attackSide.currentRank += 2;
                    }

                    if (circleComplexy.attackWins >= 5)
                    {
                        unit.attackSide.currentRank += 4;
                    }
                }

                if (circleComplexy.defenceWins == 0)
                {
                    unit.defence.currentRank -= 2;
                }

                if (circleComplexy.defenceWins == 1)
                {
                    unit.defence.currentRank--;
                }
                
                if (unit.defence.currentRank < 21)
                {
                    if (circleComplexy.defenceWins >= 3 &&  
                        circleComplexy.defenceWins < 5)
                    {
                        unit.defence.currentRank += 2;
                    }

                    if (circleComplexy.defenceWins >= 5)
                    {
                        unit.defence.currentRank += 4;
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the three seeded kinds; the other four keep their records. The constructor
        /// has already run, so the deleted records return only when SaveWin or UpgradeSlot writes
        /// them.
        /// </summary>
        public void Clear()
        {
            PlayerPrefs.DeleteKey("CircleComplexy_shun");
            PlayerPrefs.DeleteKey("CircleComplexy_frig");
            PlayerPrefs.DeleteKey("CircleComplexy_kamikaze");
        }
    }
}
