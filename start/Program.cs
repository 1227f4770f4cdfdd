// The engine's part of the start: Unity is not here, so this makes the scene's roots (StartGame and
// the Store, with no data: engine scenes are not written), sets StartGame's inspector fields for a
// local run and runs frames on the engine stand-in; Debug.Log prints the game's log.
using System;
using System.Net;
using System.Net.Http;
using Gamemaker;
using GameStates;
using UnityEngine;

public static class Start
{
	/// <summary>
	/// Makes the scene's roots and enters play mode; StartGame.Start runs on the first frame.
	/// </summary>
	public static StartGame Scene()
	{
		new GameObject("Store").AddComponent<Store>();
		var root = new GameObject("GameManager");
		root.SetActive(false);
		var start = root.AddComponent<StartGame>();
		start.connectAdress = ConnectDataForServer.Local;
		start.useAuthPlatform = false;
		start.testLanguage = "English";
		start.currentVersionGame = "1.0";
		root.SetActive(true);
		// The application has the focus from its launch.
		root.SendMessage("OnApplicationFocus", true);
		return start;
	}

	/// <summary>
	/// Runs the game for the given seconds of real time (30 by default).
	/// </summary>
	public static void Main(string[] args)
	{
		// The game also calls outside web services; here they go to a closed port of this machine.
		HttpClient.DefaultProxy = new WebProxy("http://localhost:9") { BypassProxyOnLocal = true };
		Scene();
		EngineLoop.RunRealtime(args.Length > 0 ? float.Parse(args[0]) : 30f);
		EngineLoop.Quit();
	}
}
