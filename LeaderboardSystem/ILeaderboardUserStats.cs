/*
 * Extends a leaderboard user with a data string and dated scores.
 */
namespace LeaderboardSystem
{
    public interface ILeaderboardUserStats : ILeaderboardUser
    {
        string Data { get; set; }
        DateInfo[] DateInfo { get; set; }
    }
}
