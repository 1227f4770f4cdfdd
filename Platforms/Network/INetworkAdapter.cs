/*
 * Declares a data stream contract on top of ISocialPlatform that loads and saves objects by table
 * name, and a network adapter contract for connecting, disconnecting and sending.
 */
using System;
using Platforms;
using UnityEngine.SocialPlatforms;

namespace Network
{
	public interface IDataStream : ISocialPlatform {
		void Load<T>(string table, Action<T> callbackData) where T : class, new();
		void Save<T>(string table, T obj) where T : class, new();
	}

	public interface INetworkAdapter
    {
        void Connect(Platforms.IConnectData data, Action<Platforms.UserData> callback);
		void Desconnect();
		void Send(IMessage request);
	}

}
