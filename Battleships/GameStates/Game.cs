/*
 * Sets up the game's shared services. The constructor registers A/B-test variants, and
 * Configuration picks one of four server sets by ConnectDataForServer and stores it in the static
 * GameInfo.server. StatisticInit routes Log events and Unity exception logs into the Statistic
 * sink, and it only has an effect if Statistic was assigned beforehand. Every other dependency is
 * set from outside through the public properties. Exceptions are also sent out by SendLog as HTTP
 * requests.
 */
using System;
using Gamemaker.Patterns.FSM;
using UnityEngine;
using Platforms;
using UISystem;
using Battleships.ServerAPI;
using Battleships.Users;
using Battleships;
using Gamemaker.Advertisement;
using Gamemaker;
using UnityEngine.UI;
using CommanderData;
using Gamemaker.AchievmentSystem;
using System.Collections.Generic;
using Gamemaker.Misc;
using Helpers.Logger;
using Battleships.Shops;
using MainPlayerData;
using Helpers;
using StatisticHoover;
using Battleships.Advertisement;

namespace GameStates
{
	public class Game
	{
		private bool firstSession;

		public ISocialPlatformExt SocialPlatform { get; set; }
		public StateBaseController StateControllerGame { get; private set; }
		public LoadingForm LoadForm { get; set; }
		public LoadingForm LoadForm2 { get; set; }
		public User User { get; set; }
		public ServerAPI Server { get; set; }
		public Store Store { get; set; }
		public IMyAdvertisement Advertisement { get; set; }

		public GameObject StartMonoBehaviour { get; private set; }
		public IStatistic Statistic { get; set; }

		public static bool IsFocus { get; set; }

	    public IDynamicLinkReciever DynamicLink { get; set; }
	    public IShareContent Share { get; set; }
	    public IShareContent ShareFB { get; set; }

	    private Dictionary<ConnectDataForServer, ServiceInfo> servers = new Dictionary<ConnectDataForServer, ServiceInfo>();
	    /// <summary>
	    /// Number of exception reports this instance may still send; each report decrements it and
	    /// nothing resets it.
	    /// </summary>
	    private int limitError = 20;

	    public List<AchievmentSimple> Achievments { get; set; }

		public RewardVideo RewardVideo { get; set; }

	    public Battleships.Shops.IAP Purchasing { get; set; }
	    public Battleships.Shops.Shop Shop { get; set; }

		public static INotifyController Notify { get; set; }

	    public Game(GameObject startscript)
		{
			StartMonoBehaviour = startscript;
	        StateControllerGame = new StateBaseController();

			// Replaces the static ABTest table, so creating a Game discards any configs added
			// earlier; "limitAdsVer1" gets the variants "none" and "var1".
			ABTest.configs = new Dictionary<string, List<string>>();
			ABTest.configs.Add("limitAdsVer1",new List<string>(){ "none","var1" });


		}


		public void Configuration(ConnectDataForServer serverUrl)
	    {
			// Every call adds the same four keys, so calling Configuration twice on one Game
			// throws on the duplicate key.
			servers.Add(ConnectDataForServer.Local, new ServiceInfo()
			{
			   { "Main", "http://localhost:21623" },
	           { "Commander", "http://localhost:21623" },
	           { "Navy", "http://localhost:21623" },
	           { "SteamwarQuest", "http://localhost:21623" },
	           { "StrategyMap", "http://localhost:21623" },
	           { "Bank", "http://localhost:21623" },
	           { "WorldMap", "http://localhost:21623" }
	        });

	        servers.Add(ConnectDataForServer.AzureTest, new ServiceInfo()
	        {
	            { "Main", "https://test-server.example" },
	            { "Commander", "https://test-server.example" },
	            { "Navy", "https://test-server.example" },
	            { "SteamwarQuest", "https://test-server.example" },
	            { "StrategyMap", "https://test-server.example" },
	            { "Bank", "https://test-server.example" },
	            { "WorldMap", "https://test-server.example" }
	        });


	        servers.Add(ConnectDataForServer.AzureGlobal, new ServiceInfo()
	        {
	            { "Main", "https://main-server.example" },
	            { "Commander", "https://main-server.example" },
	            { "Navy", "https://main-server.example" },
	            { "SteamwarQuest", "https://main-server.example" },
	            { "StrategyMap", "https://main-server.example" },
	            { "Bank", "https://main-server.example" },
	            { "WorldMap", "https://main-server.example" }
	        });

	        servers.Add(ConnectDataForServer.AzureGlobalBackUp, new ServiceInfo()
	        {
	            { "Main", "https://backup-server.example" },
	            { "Commander", "https://backup-server.example" },
	            { "Navy", "https://backup-server.example" },
	            { "SteamwarQuest", "https://backup-server.example" },
	            { "StrategyMap", "https://backup-server.example" },
	            { "Bank", "https://backup-server.example" },
	            { "WorldMap", "https://backup-server.example" }
	        });


	        // A ConnectDataForServer value other than the four added above throws
	        // KeyNotFoundException here.
	        GameInfo.server = servers[serverUrl];

			Log.Info(GameInfo.ToString());
		}

		public void StatisticInit()
		{
		   
			if(Statistic == null)
			{
				Log.Info("Statistic object don't init ! Chack code in start game script.");
				return;
			}

			// Handlers are attached with +=, so calling StatisticInit twice sends every event
			// twice. User is read when an event fires, not when the handler is attached.
			Log.onStateGame += (x) =>
			{
			};

			Log.onEvent += (where, whatDo, data) =>
			{

				
					if (User != null && User.Info != null && User.Info.Value != null && User.Info.Value.Stats != null)
					{
						if (data == null)
						{
							data = new Dictionary<string, string>();
						}

						// Marks a first session (no fights started and zero experience); the cast
						// requires Info.Value to be a PersonalInfo.
						if (User.Info.Value.Stats.FightsStart == 0 && ((MainPlayerData.User.PersonalInfo)User.Info.Value).Experience == 0)
						{
							Statistic.ActionEvent(CategoryEvent.State, "FirstSessionStart0Exp0", data);
						}

						// Writes into the caller's dictionary, and Add throws if it already holds
						// "FightStart".
						data.Add("FightStart", User.Info.Value.Stats.FightsStart.ToString());
						Statistic.ActionEvent(CategoryEvent.State, where + "_" + whatDo, data);
					}
					else
					{
						Statistic.ActionEvent(CategoryEvent.State, where + "_" + whatDo, data);
					}

			};

			Log.onAddAction += (where, whatDo, label) =>
			{
				
					if (User != null && User.Info != null && User.Info.Value != null && User.Info.Value.Stats != null)
					{
						Statistic.ActionEvent(CategoryEvent.State, where + "_" + whatDo + "_" + label, new Dictionary<string, string>() { { "FightStart", User.Info.Value.Stats.FightsStart.ToString() } });
					}
					else
					{
						Statistic.ActionEvent(CategoryEvent.State, where + "_" + whatDo + "_" + label);
					}

			};


			Log.onAddActionAmount += (where, whatDo, label, amount) =>
			{
			
					// Without user stats the amount is dropped and only the event name is sent.
					if (User != null && User.Info != null && User.Info.Value != null && User.Info.Value.Stats != null)
					{
						Statistic.ActionEvent(CategoryEvent.State, where + "_" + whatDo + "_" + label, new Dictionary<string, string>() { { "amount", amount.ToString() },
						{ "FightStart", User.Info.Value.Stats.FightsStart.ToString() }});
					}
					else
					{
						Statistic.ActionEvent(CategoryEvent.State, where + "_" + whatDo + "_" + label);
					}

			};

			Log.onAddResponseError += (x) =>
			{
				// Caps the text at 100 characters. A 150-character message gives size 50 and keeps
				// its first 100 characters; a message of exactly 100 gives size 0 and stays
				// unchanged.
				if(x.Length > 99)
				{
					var size =  x.Length - 100;

					if(size != 0)
					x = x.Remove(x.Length - size);
				}
				Statistic.ActionEvent(CategoryEvent.Error, "HTTPError", new Dictionary<string, string>() { { "TextError", x } });
			};


			Log.onShowScreen += (x) =>
			{
			};

			// Unity may raise this callback from any thread. Only exceptions are reported, at most
			// limitError (20) per Game.
			Application.logMessageReceivedThreaded += (condition, trace, type) =>
			{
				

					if (type == LogType.Exception && limitError > 0)
					{
						limitError--;

						if (trace.Length > 500)
						{
							// Length - (Length - 500) equals 500, so the trace keeps its first 500
							// characters.
							trace = trace.Remove(trace.Length - (trace.Length - 500));
						}

						SendLog(type.ToString(), condition, trace).Run();
					}
				

			};
		}


		public static Request<string> SendLog(string type, string condition, string trace)
		{
	        // Sends the exception type, application version, message and trimmed trace as form
	        // fields of a GET request, and logs the response body on success; StatisticInit calls
	        // Run on the returned Request.
	        var r = new HTTPWrapper("https://script.google.com/macros/s/YOUR_SCRIPT_ID/exec", true);
	        r.AddBody("ssid", "YOUR_SPREADSHEET_ID");
	        r.AddBody("sheet", "Log");
	        r.AddBody("action", "SetData3");
	        r.AddBody("val1", type.ToString());
	        r.AddBody("val2", Application.version);
	        r.AddBody("val3", condition);
	        r.AddBody("val4", trace);
	        return new Request<string>((c, e) => r.GET(c, e)).OnOk(x => Debug.Log(x));
			
		}
	}
}
