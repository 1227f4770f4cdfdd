using System.Collections.Generic;
using System.Threading;

namespace Gamemaker
{
	public static class GameInfo
	{
		public static ServiceInfo server;
		public static string versionClient;
		public static uint versionNetworkProtocol;
		public static NetworkMode useNetwork;
		public static LoadGameMode useLoadGame;
		public static bool developLogin;
		public static bool caching;
		/// <summary>
		/// The AB test variant chosen for this player, by test key.
		/// </summary>
		public static Dictionary<string, string> gameplayConfig;
		/// <summary>
		/// Set to "win" (or anything else, to lose) to end each fight at once in the editor.
		/// </summary>
		public static string fastFight;
		public static Browser browser;

		private static int lastID;

		/// <summary>
		/// A new id for each call in this run: 1, 2, 3...
		/// </summary>
		public static int GetUniqueID()
		{
			return Interlocked.Increment(ref lastID);
		}

		public static new string ToString()
		{
			string servers = server == null ? "none" : string.Join(", ", server);
			return $"GameInfo: client {versionClient}, protocol {versionNetworkProtocol}, network {useNetwork}, load {useLoadGame}, develop login {developLogin}, caching {caching}, browser {browser}, servers {servers}";
		}
	}

	/// <summary>
	/// Service name (Main, Commander, Bank...) to its base URL.
	/// </summary>
	public class ServiceInfo : Dictionary<string, string>
	{
	}

	public enum NetworkMode { NetWork }

	public enum LoadGameMode { Server }

	public enum VersionNetworkProtocol { ver0 }

	public enum Browser { Unknown, Firefox, Opera, Chrome, Safary, Edge, IE }

	public enum ConnectDataForServer { Local, AzureTest, AzureGlobal, AzureGlobalBackUp }

	/// <summary>
	/// The settings a WebGL page hands the game as JSON.
	/// </summary>
	[System.Serializable]
	public class ConfigGame
	{
		public string idUser;
		public string platform;
		public int server;
	}
}
