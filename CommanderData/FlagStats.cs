/*
 * Leaderboard entry with a user id, last update time, score and display name.
 */
using System;

namespace CommanderData
{
    public class FlagStats : LeaderboardSystem.ILeaderboardUser
    {
        public string IDUser { get; set; }
        public DateTime TimeLastUpdate { get; set; }
        public int Score { get; set; }
        public string NameUser { get; set; }

        public void Copy(LeaderboardSystem.ILeaderboardUser user)
        {
            IDUser = user.IDUser;
            TimeLastUpdate = user.TimeLastUpdate;
            Score = user.Score;
            // The name is not part of the interface, so it is copied only from another FlagStats;
            // otherwise it keeps its old value.
            if (user is FlagStats flag)
                NameUser = flag.NameUser;
        }
    }
}
