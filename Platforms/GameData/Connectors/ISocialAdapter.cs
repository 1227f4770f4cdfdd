/*
 * Declares a social service contract for connection status, authorization info, a user profile
 * fetched through a generic callback, and a friend ID request.
 */
using System;
using MainPlayerData;
using Platforms;

namespace GameData.Connectors
{

    public interface ISocialAdapter
    {
        StatusConnector Status { get; }

        AuthorizationInfo GetAuthInfo();
        void GetUserProfiler<T>(Action<T> onAuth);
        void GetIDFriends();
    }
}
