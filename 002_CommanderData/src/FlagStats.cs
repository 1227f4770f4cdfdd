using System;

namespace CommanderData
{
    /// <summary>
    /// One leaderboard entry per user: score plus the time of its last change.
    /// </summary>
    public class FlagStats
    {
        public string IDUser { get; set; }
        public DateTime TimeLastUpdate { get; set; }
        public int Score { get; set; }
        public string NameUser { get; set; }
    }
}
