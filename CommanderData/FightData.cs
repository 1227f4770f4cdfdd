/*
 * Records one fight between two commanders: both players and their ids, the start time, point and
 * experience rewards, and separate part rewards for a win and a loss. The reward part lists
 * round-trip through JSON strings in the same way as the CommanderInfo state, with null or empty
 * input giving empty lists. ResourcePackage is a separate bundle of gold, parts and experience.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using StorageSystem;

namespace CommanderData
{
    public class FightInfo
    {
        public int ID { get; set; }
        public CommanderInfo Player1 { get; set; }
        public CommanderInfo Player2 { get; set; }
        public DateTime TimeStart { get; set; }
        public int RewardPoint { get; set; }
        public int RewardExp { get; set; }

        [JsonIgnore]
        [StorageSystem.Preserve]
        public string RewardPartsWinJson
        {
            get
            {
                return JsonConvert.SerializeObject(this.RewardPartsWin);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    RewardPartsWin = new List<PartShipData>();
                    return;
                }
                this.RewardPartsWin = JsonConvert.DeserializeObject<List<PartShipData>>(value);
            }
        }

        [JsonIgnore]
        [StorageSystem.Preserve]
        public string RewardPartsFailJson
        {
            get
            {
                return JsonConvert.SerializeObject(this.RewardPartsFail);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    RewardPartsFail = new List<PartShipData>();
                    return;
                }
                this.RewardPartsFail = JsonConvert.DeserializeObject<List<PartShipData>>(value);
            }
        }

        [StorageSystem.Preserve]
        public List<PartShipData> RewardPartsWin { get; set; }

        [StorageSystem.Preserve]
        public List<PartShipData> RewardPartsFail { get; set; }

        /// <summary>
        /// Set by SetPlayer1 and SetPlayer2 from the commander's ID; assigning Player1 or Player2
        /// directly leaves these unchanged.
        /// </summary>
        public string Player1ID { get; set; }
        public string Player2ID { get; set; }

        /// <summary>
        /// A null player throws when its ID is read, before either field is assigned, so the pair
        /// is never left half set.
        /// </summary>
        public void SetPlayer1(CommanderInfo player1)
        {
            this.Player1ID = player1.ID;
            this.Player1 = player1;
        }

        public void SetPlayer2(CommanderInfo player2)
        {
            this.Player2ID = player2.ID;
            this.Player2 = player2;
        }
    }

    public class ResourcePackage
    {
        public int gold;
        public List<PartShipData> shipParts;
        public int exp;
    }
}
