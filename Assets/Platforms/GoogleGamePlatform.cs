using System;
using MainPlayerData;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Platforms
{
    /// <summary>
    /// A Google Play Games account. StartGame activates PlayGamesPlatform before making this, so Unity's Social API
    /// answers through Google. A failed sign-in gives a null AuthorizationInfo, and StateLoadGame then falls back to a
    /// free account.
    /// </summary>
    public class GoogleGamePlatform : ISocialPlatformExt
    {
        public string Name => "googlegame";
        public IConnect Connect { get; private set; }
        public ILocalUser localUser => Social.localUser;

        public void Authenticate(Action<AuthorizationInfo> callback)
        {
            Social.localUser.Authenticate(success => callback(success ? new AuthorizationInfo(Name, Social.localUser.id, string.Empty) : null));
        }

        /// <summary>
        /// Gives null when no one is signed in.
        /// </summary>
        public void GetUserProfiler(Action<UserData> onAuthInfo)
        {
            onAuthInfo(Social.localUser.authenticated ? new UserData { id = Social.localUser.id, name = Social.localUser.userName } : null);
        }

        /// <summary>
        /// Gold is bought through the in-app purchases, not on Google Play Games, so this always cancels.
        /// </summary>
        public void BuyGoldMoney(int lot, Action<int> callbackSucess, Action callbackCancel)
        {
            callbackCancel?.Invoke();
        }

        public void Authenticate(ILocalUser user, Action<bool> callback) => Social.Active.Authenticate(user, callback);
        public void Authenticate(ILocalUser user, Action<bool, string> callback) => Social.Active.Authenticate(user, callback);
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) => Social.Active.LoadUsers(userIDs, callback);
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => Social.Active.ReportProgress(achievementID, progress, callback);
        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) => Social.Active.LoadAchievementDescriptions(callback);
        public void LoadAchievements(Action<IAchievement[]> callback) => Social.Active.LoadAchievements(callback);
        public IAchievement CreateAchievement() => Social.Active.CreateAchievement();
        public void ReportScore(long score, string board, Action<bool> callback) => Social.Active.ReportScore(score, board, callback);
        public void LoadScores(string leaderboardID, Action<IScore[]> callback) => Social.Active.LoadScores(leaderboardID, callback);
        public ILeaderboard CreateLeaderboard() => Social.Active.CreateLeaderboard();
        public void ShowAchievementsUI() => Social.Active.ShowAchievementsUI();
        public void ShowLeaderboardUI() => Social.Active.ShowLeaderboardUI();
        public void LoadFriends(ILocalUser user, Action<bool> callback) => Social.Active.LoadFriends(user, callback);
        public void LoadScores(ILeaderboard board, Action<bool> callback) => Social.Active.LoadScores(board, callback);
        public bool GetLoading(ILeaderboard board) => Social.Active.GetLoading(board);
    }
}
