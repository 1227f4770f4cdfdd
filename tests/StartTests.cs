using System.Reflection;
using Battleships;
using Gamemaker;
using GameStates;
using Platforms;
using UnityEngine;
using Xunit;

/// <summary>
/// What a test reads of a started game, and the static handlers that the game leaves behind.
/// </summary>
public static class StartedGame
{
	public static Game Of(StartGame start) => (Game)typeof(StartGame).GetField("game", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(start);

	/// <summary>
	/// The game's static handlers outlive the scene (StartGame, Game.StatisticInit, DynamicLinkReciever);
	/// later tests have none of the screens they open.
	/// </summary>
	public static void ClearHandlers()
	{
		foreach (var (type, names) in new[] { (typeof(Helpers.HTTPWrapper), "noConnect okConnect"), (typeof(Helpers.Logger.Log), "onStateGame onEvent onAddAction onAddActionAmount onAddResponseError onShowScreen"),
			(typeof(Application), "logMessageReceived logMessageReceivedThreaded"), (typeof(Firebase.DynamicLinks.DynamicLinks), "DynamicLinkReceived") })
			foreach (var name in names.Split(' '))
				type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}
}

[Collection("Engine")]
public class StartTests
{
	[Fact]
	public void StartConfiguresTheLocalServerSignsInAFreeUserAndEntersTheLoadState()
	{
		EngineLoop.Reset();
		LocalServer.Start();
		var start = Start.Scene();
		try
		{
			EngineLoop.RunFrames(3);
		}
		finally
		{
			StartedGame.ClearHandlers();
		}

		var game = StartedGame.Of(start);
		Assert.Equal("http://localhost:21623", GameInfo.server["Main"]);
		Assert.Equal("http://localhost:21623", game.Server.url);
		Assert.Equal(TypeAuthorization.Develop, start.AuthorizationID);
		Assert.IsType<LocalPlatform>(game.SocialPlatform);
		Assert.NotNull(game.Shop);
		Assert.IsType<StateLoadGame>(game.StateControllerGame.State);
		Assert.Equal("English", UISystem.Localization.instance.currentLanguage);
	}
}
