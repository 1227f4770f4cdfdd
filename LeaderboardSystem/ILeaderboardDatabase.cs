/*
 * Declares storage operations for leaderboard entries: saving a user's score with a data string,
 * loading results by date or count, removing users by time, and loading one user's stats. Loads
 * hand their results to callbacks instead of returning them.
 */
using System;
using System.Collections.Generic;

namespace LeaderboardSystem
{
    public interface ILeaderboardDatabase
    {
        void SaveLeaderboardInfo(int idLeaderboard, string idUser, DateTime timeLastUpdate, int point, string data);

        void LoadLeaderboardInfo(int idLeaderboard, DateTime byDateUpdate, int countResults, Action<List<ILeaderboardUserStats>> callback);
        void LoadLeaderboardInfo(int idLeaderboard, int countResults, Action<List<ILeaderboardUserStats>> callback);

        void RemoveUsersFromLeaderboard(int idLeaderboard, DateTime actualTime);

        void LoadLeaderboardByUser(string idUser, Action<ILeaderboardUserStats> callback);
    }
}
