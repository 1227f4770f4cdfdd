/*
 * Provides an offline social platform that needs no server. It wraps a LocalAdapter that is
 * already Connected once construction ends, answers authorization with fixed values, and builds a
 * user profile from an optional ILocalUser and saved player preferences. Achievement and score
 * reports are only logged, purchases succeed at once, and most other ISocialPlatform calls throw
 * NotSupportedException. Where a callback is invoked, it runs synchronously before the method
 * returns.
 */
using GameData.Connectors;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Platforms {

    public class LocalPlatform : ISocialPlatformExt {

        /// <summary>
        /// Set once in a constructor; its Status is Connected before the constructor returns.
        /// </summary>
        public IConnect Connect { get; private set; } 
        public ILocalUser localUser { get; private set; }

        /// <summary>
        /// Leaves localUser null, so GetUserProfiler falls back to a random ID and to the saved
        /// name.
        /// </summary>
        public LocalPlatform() {
            Debug.Log("DataManager -> Create LocalPlatform");
            Connect = new LocalAdapter();
            // Nulls are passed because LocalAdapter.Connect ignores both arguments and only sets
            // Status.
            Connect.Connect(null,null);

        }

        public LocalPlatform(ILocalUser localUser) {
            this.localUser = localUser;
            Debug.Log("DataManager -> Create LocalPlatform");
            Connect = new LocalAdapter();
            Connect.Connect(null, null);
        }

        public bool GetLoading(ILeaderboard board) {
            throw new NotSupportedException();
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only logs; callback is never invoked.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            Debug.Log("Report achievment progress " + achievementID);
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) {
            throw new NotSupportedException();
        }

        public void LoadAchievements(Action<IAchievement[]> callback) {
            throw new NotSupportedException();
        }

        public IAchievement CreateAchievement() {
            throw new NotSupportedException();
        }

        public void ReportScore(long score, string board, Action<bool> callback) {
            // Logs board and score with no separator, e.g. board "top" and score 50 print "top50";
            // callback is not invoked.
            Debug.Log("Report leaderboad score progress " + board + score);
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback) {
            throw new NotSupportedException();
        }

        public ILeaderboard CreateLeaderboard() {
            throw new NotSupportedException();
        }

        public void ShowAchievementsUI() {
            throw new NotSupportedException();
        }

        public void ShowLeaderboardUI() {
            throw new NotSupportedException();
        }


        public void Authenticate(ILocalUser user, Action<bool> callback) {
            // Reports success at once; a null callback throws NullReferenceException.
            callback(true);
        }

        public void Authenticate(ILocalUser user, Action<bool, string> callback) {
            throw new NotSupportedException();
        }

        public void Authenticate(Action<MainPlayerData.AuthorizationInfo> callback) {
            // Built from the same fixed values on every call, with no user input.
            var authData = new MainPlayerData.AuthorizationInfo("Free", "100", "LOCAL_AUTH_KEY_PLACEHOLDER");
            // No null check here, unlike GetUserProfiler.
            callback(authData);
        }

        public void LoadFriends(ILocalUser user, Action<bool> callback) {
            throw new NotSupportedException();
        }

        public void LoadScores(ILeaderboard board, Action<bool> callback) {
            throw new NotSupportedException();
        }

        public void GetUserProfiler(Action<UserData> onAuthData) {
            // Without an ILocalUser a new ID is drawn on each call, so two calls can give
            // different IDs; Random.Range with int bounds excludes the upper one, giving LocalID0
            // through LocalID999999.
            string id = null;
            if (localUser != null) {
                id = localUser.id;
            } else {
                id = "LocalID" + UnityEngine.Random.Range(0,1000000);
            }
            UserData info = new UserData();
            // A saved Name preference wins over the local user's name; with neither, name stays
            // null.
            if (!PlayerPrefs.HasKey("Name")) {
                info.name = localUser != null ? localUser.userName : null;
            } else {
                info.name = PlayerPrefs.GetString("Name");
            }
            info.id = id;
            // Every profile gets the same fixed avatar address; gender, birthYear and idFriends
            // stay at 0, 0 and null.
            info.urlAvatar = "https://assets.example/ReleaseVK/testAvatar.PNG";
            // A null callback only logs a warning instead of throwing.
            if (onAuthData != null)
                onAuthData(info);
            else
                Debug.LogWarning("Dont callback for user data!");
        }

        /// <summary>
        /// Ignores lot, succeeds with 1 immediately and never calls callbackCancel.
        /// </summary>
        public void BuyGoldMoney(int lot, Action<int> callbackSucess, Action callbackCancel) {
            if (callbackSucess != null)
                callbackSucess(1);
        }

        /// <summary>
        /// Not a member of ISocialPlatformExt; it throws on every call.
        /// </summary>
        public void GetIDFriends() {
            throw new NotSupportedException();
        }

        public string Name {
            get {
                return "local";
            }
        }
    }

}
