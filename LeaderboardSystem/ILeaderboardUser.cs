/*
 * Describes an entry by user ID, score and last-update time, copyable from another entry.
 */
using System;

namespace LeaderboardSystem
{
    public interface ILeaderboardUser
    {
        string IDUser { get; set; }
        DateTime TimeLastUpdate { get; set; }
        int Score { get; set; }

        void Copy(ILeaderboardUser user);
    }
}
