// Stand-in for Google Play Games for Unity: no Google Play services here, so PlatformUtils.Supported is false (as in
// the editor), and activating the platform leaves Unity's Social platform, which answers "not signed in", in place.
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.OurUtils
{
	public static class PlatformUtils
	{
		public static bool Supported => false;
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation { }
	public class TurnBasedMatch { }
}

namespace GooglePlayGames.BasicApi
{
	public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
	public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);

	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() => this;
			public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate) => this;
			public Builder WithMatchDelegate(MatchDelegate matchDelegate) => this;
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled { get; set; }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

		public static PlayGamesPlatform Activate() => new PlayGamesPlatform();
	}
}
