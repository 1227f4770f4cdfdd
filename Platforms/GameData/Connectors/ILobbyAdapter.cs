/*
 * Declares the lobby connection contract: IConnect plus a versioned lobby connect with a result
 * callback, and named RPC sends.
 */
using System;
using Network;
using Platforms;
using RTS;
using UnityEngine.SocialPlatforms;

namespace GameData.Connectors
{
    public interface ILobbyAdapter : IConnect {
        void ConnectLobby(string ip, int port, int verNetworkProtocol, Action<float, string, RtsProfile> onConnected);
        void SendRPC(string nameRPC, params object[] args);
    }

}
