/*
 * Holds a read-only implementation of the connection parameters and a lobby-backed social
 * platform. BaseConnectData copies its constructor arguments into properties only it can set.
 * LobbyPlatform keeps an optional ILobbyAdapter and reports its connection status, falling back to
 * None when no adapter was given. Apart from that status, every ISocialPlatform member throws
 * NotSupportedException except Authenticate with a bool callback, which does nothing.
 */
using RTS;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Platforms {
    public class BaseConnectData : IConnectData {

        /// <summary>
        /// Parameter order differs from property order: appKey, appId and userId come first,
        /// address and port last. All are strings, so swapped positional arguments still compile.
        /// </summary>
        public BaseConnectData(string appKey, string appId, string userId, string login, string password, string address, string port) {
            AppKey = appKey;
            AppID = appId;
            UserID = userId;
            Login = login;
            Password = password;
            Address = address;
            Port = port;
        }

        public string Address { get; private set; }
        public string AppID { get; private set; }
        public string AppKey { get; private set; }
        public string Login { get; private set; }
        public string Password { get; private set; }
        public string Port { get; private set; }
        public string UserID { get; private set; }
    }


    public class LobbyPlatform : ISocialPlatform {
        /// <summary>
        /// Reads the adapter's Status on each access instead of caching it.
        /// </summary>
        public StatusConnector StatusConnector { 
            get {
                if (net != null)
                    return net.Status;
                return StatusConnector.None;
            }
        }

        /// <summary>
        /// readonly, so it is fixed at construction; the parameterless constructor leaves it null.
        /// </summary>
        private readonly GameData.Connectors.ILobbyAdapter net;

        /// <summary>
        /// Leaves net and localUser null, so StatusConnector returns None.
        /// </summary>
        public LobbyPlatform() {
        }

        public LobbyPlatform(ILocalUser localUser, GameData.Connectors.ILobbyAdapter net) {
            this.localUser = localUser;
            this.net = net;
        }

        public bool GetLoading(ILeaderboard board) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Set only by the two-argument constructor.
        /// </summary>
        public ILocalUser localUser { get; private set; }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) {
            throw new NotSupportedException();
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            throw new NotSupportedException();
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
            throw new NotSupportedException();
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


        /// <summary>
        /// Does nothing and never invokes callback.
        /// </summary>
        public void Authenticate(ILocalUser user, Action<bool> callback) {
        }

        public void Authenticate(ILocalUser user, Action<bool, string> callback) {
            throw new NotSupportedException();
        }

        public void LoadFriends(ILocalUser user, Action<bool> callback) {
            throw new NotSupportedException();
        }

        public void LoadScores(ILeaderboard board, Action<bool> callback) {
            throw new NotSupportedException();
        }
    }


}
