/*
 * Adapts Unity's social API to the game's ISocialPlatformExt contract under the name "facebook".
 * Authentication is forwarded to Unity's Social.localUser. Achievement, score, leaderboard and
 * friend calls are forwarded to Social.Active, so their results come from whichever platform Unity
 * currently has active. The class keeps no state beyond its two settable properties, and none of
 * its methods read them.
 */
using System;
using MainPlayerData;
using UnityEngine.SocialPlatforms;

namespace Platforms
{
    public class FacebookPlatform : ISocialPlatformExt, ISocialPlatform
    {
        public FacebookPlatform()
        {

        }

        /// <summary>
        /// The user argument is ignored. Authentication always runs on Unity's Social.localUser,
        /// not on the passed user or on this class's localUser property, and the success flag is
        /// handed through unchanged.
        /// </summary>
        public void Authenticate(UnityEngine.SocialPlatforms.ILocalUser user, Action<bool> callback)
        {
            UnityEngine.Social.localUser.Authenticate((bool success) =>
            {
                callback(success);
            });
        }

        /// <summary>
        /// Works the same way as the bool-only overload. The message argument is always
        /// string.Empty, so callers cannot rely on it to explain a failure.
        /// </summary>
        public void Authenticate(UnityEngine.SocialPlatforms.ILocalUser user, Action<bool, string> callback)
        {
            UnityEngine.Social.localUser.Authenticate((bool success) =>
            {
                callback(success, string.Empty);
            });
        }

        public UnityEngine.SocialPlatforms.ILocalUser localUser { get; set; }
        public IConnect Connect { get; set; }
        
        public void Authenticate(Action<AuthorizationInfo> callback)
        {
        }

        public void GetUserProfiler(Action<UserData> onAuthInfo)
        {
        }

        /// <summary>
        /// Gold is bought through the in-app purchases, not on Facebook, so this always cancels.
        /// </summary>
        public void BuyGoldMoney(int lot, Action<int> callbackSucess, Action callbackCancel)
        {
            // Because of the null-conditional call, a null cancel callback makes this a no-op. The
            // success callback is never invoked.
            callbackCancel?.Invoke();
        }

        // The rest of ISocialPlatform goes, like Authenticate, to Unity's active social platform.
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) => UnityEngine.Social.Active.LoadUsers(userIDs, callback);
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => UnityEngine.Social.Active.ReportProgress(achievementID, progress, callback);
        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) => UnityEngine.Social.Active.LoadAchievementDescriptions(callback);
        public void LoadAchievements(Action<IAchievement[]> callback) => UnityEngine.Social.Active.LoadAchievements(callback);
        public IAchievement CreateAchievement() => UnityEngine.Social.Active.CreateAchievement();
        public void ReportScore(long score, string board, Action<bool> callback) => UnityEngine.Social.Active.ReportScore(score, board, callback);
        public void LoadScores(string leaderboardID, Action<IScore[]> callback) => UnityEngine.Social.Active.LoadScores(leaderboardID, callback);
        public ILeaderboard CreateLeaderboard() => UnityEngine.Social.Active.CreateLeaderboard();
        public void ShowAchievementsUI() => UnityEngine.Social.Active.ShowAchievementsUI();
        public void ShowLeaderboardUI() => UnityEngine.Social.Active.ShowLeaderboardUI();
        public void LoadFriends(UnityEngine.SocialPlatforms.ILocalUser user, Action<bool> callback) => UnityEngine.Social.Active.LoadFriends(user, callback);
        public void LoadScores(ILeaderboard board, Action<bool> callback) => UnityEngine.Social.Active.LoadScores(board, callback);
        public bool GetLoading(ILeaderboard board) => UnityEngine.Social.Active.GetLoading(board);

        public string Name => "facebook";
    }
}
