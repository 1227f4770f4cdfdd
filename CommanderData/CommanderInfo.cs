/*
 * Extends the player's personal info with game state: statistics, fleet, attack ship ids, base,
 * ship parts, payments and daily deals, and gives most of it a string form for storage. Each *Json
 * getter serializes the matching object with Newtonsoft.Json, and each setter deserializes into
 * it, installing a fresh empty object or list when the string is null or empty. The string
 * properties are JsonIgnore, so serializing a whole CommanderInfo writes each object once, not
 * twice. DalyDeals is JsonIgnore in both forms, so it is left out of whole-object JSON and moves
 * only through DalyDealsJson.
 */
using System;
using System.Collections.Generic;
using MainPlayerData;
using Newtonsoft.Json;
using StorageSystem;

namespace CommanderData
{
    /// <summary>
    /// Holds deal entries as id and time pairs; the list is created with the object, so a new
    /// instance can be appended to at once.
    /// </summary>
    public class DalyDeals
    {
        public class ProductDeals
        {
            public string id;
            public System.DateTime time;
        }
        public List<ProductDeals> deals = new List<ProductDeals>();
    }

    //информация о герое
    public class CommanderInfo : MainPlayerData.User.PersonalInfo
    {
        /// <summary>
        /// Plain counters that start at zero; StatsJson replaces the whole object, so the counts
        /// reflect only the last string assigned.
        /// </summary>
        public class Statistics
        {
            public int FightsStart { get; set; }
            public int FightsFinish { get; set; }

            public int FightsWin { get; set; }
            public int FightsFail { get; set; }

            public int BazaUpgradesStart { get; set; }
            public int BazaUpgradesFinish { get; set; }
            public int BazaUpgradesUseBoost { get; set; }
            public int ViewRewardAds { get; set; }
        }

        /// <summary>
        /// Leaves every state property null until a *Json setter or a deserializer fills it.
        /// </summary>
        [StorageSystem.Preserve]
        public CommanderInfo()
        {
        }

        [JsonIgnore]
        [StorageSystem.Preserve]
        public string BazaJson
        {
            get
            {
                // While Baza is still null this yields the text null, which is not empty, so
                // feeding it back to the setter restores null instead of a new base. The same
                // holds for the other getters except PartsShipJson.
                return JsonConvert.SerializeObject(this.Baza);
            }
            // As in the other *Json setters, an empty stored value yields a new base rather than null.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.Baza = new BazaInfo();
                    return;
                }
                this.Baza = JsonConvert.DeserializeObject<BazaInfo>(value);
            }
        }
        [JsonIgnore]
        [StorageSystem.Preserve]
        public string FleetJson
        {
            get
            {
                return JsonConvert.SerializeObject(this.Fleet);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.Fleet = new FleetInfo();
                    return;
                }
                this.Fleet = JsonConvert.DeserializeObject<FleetInfo>(value);
            }
        }

        [JsonIgnore]
        [StorageSystem.Preserve]
        public string AttackJson
        {
            get
            {
                return JsonConvert.SerializeObject(this.AttackShips);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    AttackShips = new List<string>();
                    return;
                }
                this.AttackShips = JsonConvert.DeserializeObject<List<string>>(value);
            }
        }

        [JsonIgnore]
        [StorageSystem.Preserve]
        public string PartsShipJson
        {
            get
            {
                // Reading this property replaces a null list with an empty one, so it returns []
                // and changes the object as a side effect.
                if (this.PartsShip == null)
                {
                    this.PartsShip = new List<PartShipData>();
                }

                return JsonConvert.SerializeObject(this.PartsShip);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    PartsShip = new List<PartShipData>();
                    return;
                }
                this.PartsShip = JsonConvert.DeserializeObject<List<PartShipData>>(value);
            }
        }

        [JsonIgnore]
        [StorageSystem.Preserve]
        public string StatsJson
        {
            get
            {
                return JsonConvert.SerializeObject(this.Stats);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.Stats = new Statistics();
                    return;
                }
                this.Stats = JsonConvert.DeserializeObject<Statistics>(value);
            }
        }

        [StorageSystem.Preserve]
        public Statistics Stats { get; set; }

        [StorageSystem.Preserve]
        public FleetInfo Fleet { get; set; }

        [StorageSystem.Preserve]
        public List<string> AttackShips { get; set; }
        [StorageSystem.Preserve]
        public BazaInfo Baza { get; set; }
        [StorageSystem.Preserve]
        public List<PartShipData> PartsShip { get; set; }

        public int Payments { get; set; }
        /// <summary>
        /// Unlike Payments, TotalPay is left out of JSON, so it is lost on a whole-object round
        /// trip.
        /// </summary>
        [JsonIgnore]
        public int TotalPay { get; set; }

        [JsonIgnore]
        public DalyDeals DalyDeals { get; set; }
        [JsonIgnore]
        [StorageSystem.Preserve]
        public string DalyDealsJson
        {
            get
            {
                return JsonConvert.SerializeObject(this.DalyDeals);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.DalyDeals = new DalyDeals();
                    return;
                }
                this.DalyDeals = JsonConvert.DeserializeObject<DalyDeals>(value);
            }
        }
    }
}
