/*
 * Describes a player's base. BazaInfo lists placed structures, each with a place and an optional
 * upgrade given by a start time and a duration in seconds. It is stored as JSON text through
 * CommanderInfo.BazaJson.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using StorageSystem;

namespace CommanderData
{
    public class BazaUtils
    {
        /// <summary>
        /// Maps each building or cannon id to a stage number equal to its numeric suffix, so
        /// cannon4 maps to 4.
        /// </summary>
        public static Dictionary<string, int> stagesStructure = new Dictionary<string, int>
        {
            {"building1",1 },
            {"building2",2 },
            {"building3",3 },
            {"building4",4 },
            {"building5",5 },
            {"building6",6 },
            {"building7",7 },
            {"cannon1",1 },
            {"cannon2",2 },
            {"cannon3",3 },
            {"cannon4",4 },
            {"cannon5",5 },
            {"cannon6",6 }
        };
    }
    public class BazaInfo
    {
        public class Structure
        {
            public string id;
            public int place;
            public Upgrade upgrade;
        }

        public class Upgrade
        {
            public string id;
            public DateTime timeStart;
            public float totalDurationSeconds;
        }

        public List<Structure> Structures { get; set; }
    }
}
