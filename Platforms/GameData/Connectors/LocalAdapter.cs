/*
 * Implements IConnect as an offline connector: Connect only marks the status Connected, while
 * disconnecting and sending throw.
 */
using System;
using Platforms;

namespace GameData.Connectors
{

    public class LocalAdapter : IConnect
    {
        public event Action onConnected;
        public event Action onDisconnected;
        public event Action onFailure;
        public StatusConnector Status
        {
            get;
            private set;
        }

        /// <summary>
        /// Ignores both arguments and never invokes callback or raises onConnected, so callers must
        /// read Status instead of waiting; LocalPlatform passes nulls here.
        /// </summary>
        public void Connect(IConnectData data, Action<object> callback)
        {
            Status = StatusConnector.Connected;
        }

        public void Desconnect()
        {
           throw new NotSupportedException();
        }

        public void Send(IMessage request)
        {
            throw new NotSupportedException();
        }

    }
}
