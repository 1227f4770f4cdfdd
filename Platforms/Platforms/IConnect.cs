/*
 * Defines the shared connection vocabulary: the IConnect contract with lifecycle events and a
 * Status, the parameters passed to Connect, the status and authorization kind enums, and a plain
 * user record.
 */
using System;

namespace Platforms
{

    public interface IConnect
    {
        event Action onConnected;
        event Action onDisconnected;
        event Action onFailure;

        /// <summary>
        /// callback is typed object, so each implementer decides what, if anything, it passes back.
        /// </summary>
        void Connect(IConnectData data, Action<object> callback);
        void Desconnect();
        StatusConnector Status { get; }
        void Send(IMessage request);
    }

    public interface IConnectData
    {
        string Address { get; }
        /// <summary>
        /// Port is a string here, while ILobbyAdapter.ConnectLobby takes an int port.
        /// </summary>
        string Port { get; }
        string AppID { get; }
        string AppKey { get; }
        string Login { get; }
        string Password { get; }
        string UserID { get; }
    }

    public enum StatusConnector
    {
        /// <summary>
        /// None is the zero value, so a default StatusConnector reads as None.
        /// </summary>
        None = 0,
        Connecting = 1,
        Connected = 2,
        Failure = 3
    }

    public enum TypeAuthorization {
        /// <summary>
        /// Only None has an explicit value; the rest count up from it, so reordering members
        /// changes their numbers.
        /// </summary>
        None = 0,
        Develop, // FREE
        GameJolt,
        VK,
        GoogleGameService,
        Facebook,
        GameCenter,
        Local,
        Web
    }

    public class UserData
    {
        public string id;
        public int gender;
        public int birthYear;
        public string name;
        public string urlAvatar;
        public string[] idFriends;
    }
}
