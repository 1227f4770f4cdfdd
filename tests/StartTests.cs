using System.Reflection;
using Battleships;
using Gamemaker;
using GameStates;
using Platforms;
using UnityEngine;
using Xunit;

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
			// The game's no-connection handlers outlive the scene; later tests have no NoInternet screen.
			foreach (var name in new[] { "noConnect", "okConnect" })
				typeof(Helpers.HTTPWrapper).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		var game = (Game)typeof(StartGame).GetField("game", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(start);
		Assert.Equal("http://localhost:21623", GameInfo.server["Main"]);
		Assert.Equal("http://localhost:21623", game.Server.url);
		Assert.Equal(TypeAuthorization.Develop, start.AuthorizationID);
		Assert.IsType<LocalPlatform>(game.SocialPlatform);
		Assert.NotNull(game.Shop);
		Assert.IsType<StateLoadGame>(game.StateControllerGame.State);
		Assert.Equal("English", UISystem.Localization.instance.currentLanguage);
	}
}
