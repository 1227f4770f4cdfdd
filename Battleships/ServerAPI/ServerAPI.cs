/*
 * Builds HTTP requests to the game server's Player and Leaderboard actions, and to one Google Apps
 * Script address for game config. Every method creates a fresh HTTPWrapper from a base address, a
 * controller name and an action name, and adds named body fields as text. It then returns either a
 * Task wrapping the wrapper's GET, POST or GETJson coroutine with a callback, or a Request holding
 * a delegate that makes that call later with success and failure handlers. GETJson is used for
 * structured results such as FightInfo, lists and ResourcePackage, while GET and POST carry
 * strings, ints, bools and CommanderInfo. The only shared state is the two base addresses and the
 * interval task, so calls have no required order beyond construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommanderData;
using Gamemaker.Misc;
using Helpers;
using TaskManager;
using UnityEngine;

namespace Battleships.ServerAPI
{
	public class ServerAPI
	{
		private string urlgooglesheet = "https://script.google.com/macros/s/SCRIPT_DEPLOYMENT_ID/exec";
		/// <summary>
		/// Read when each method runs, so changing it affects only requests built afterwards; a
		/// Request already returned keeps the wrapper that was built with the old value.
		/// </summary>
		public string url;

		public ServerAPI(string urlServer)
		{
			this.url = urlServer;
		}

		/// <summary>
		/// Holds the Task created by RunIntervalCallServer; calling that method again overwrites
		/// this reference.
		/// </summary>
		private Task intervalCallerServer;
		/// <summary>
		/// One wait object, 30 seconds long, is reused on every pass of IntervalCaller instead of
		/// allocating a new one each cycle.
		/// </summary>
		private WaitForSeconds intervalCaller = new WaitForSeconds(30);

		public void RunIntervalCallServer()
		{
			string controller = "Player";
			// This single wrapper is reused for every Echo ping the loop sends.
			var client = new HTTPWrapper(url, controller, "Echo");
            intervalCallerServer = new Task(IntervalCaller(client));
		}

		/// <summary>
		/// Loops until the Task running it stops, with no exit of its own. Each pass wraps a new
		/// Echo GET in its own Task with an empty callback, so the reply is discarded, then waits
		/// 30 seconds. The next GET is not held back until the previous one finishes.
		/// </summary>
		private IEnumerator IntervalCaller(HTTPWrapper v )
		{
			while (true)
			{
                new Task(v.GET<string>(data =>
                {
                }));

				yield return intervalCaller;

			}
		}

		public Request<string> SocialLink(string socialID, string token, string namePlatform, string userID = null)
		{
			string controller = "Player";
			var client= new HTTPWrapper(url, controller, "SocialLink");
			// Body fields are added only when socialID is non-empty. With an empty or null
			// socialID the request goes out with no fields at all, even if a token and platform
			// were given.
			if (!string.IsNullOrEmpty(socialID))
			{
				client.AddBody("socialID", socialID);
                client.AddBody("token", token);
                client.AddBody("namePlatform", namePlatform);
                client.AddBody("userID", userID);
            }

            // The delegate is stored, not run: the GET happens only when the Request invokes it
            // with its success and failure handlers. GET's type argument is inferred from the
            // success handler, string here.
            return new Request<string>((s, f)=> client.GET(s, f));
		}

		public Task LoadPlayerProfile(string userID, Action<CommanderInfo> callback)
		{
			string controller = "Player";
			var client = new HTTPWrapper(url, controller, "PlayerProfile");
			if (!string.IsNullOrEmpty(userID))
			{
				client.AddBody("userID", userID);
			}
			// The extra true argument is passed to Task only here; other Task-returning methods
			// use the one-argument constructor.
			return new Task(client.POST<CommanderInfo>((data) => { callback?.Invoke(data); }), true);

		}

		public Request<CommanderInfo> LoadPlayerProfile2(string userID)
		{
			string controller = "Player";
			var client = new HTTPWrapper(url, controller, "PlayerProfile");
			if (!string.IsNullOrEmpty(userID))
			{
				client.AddBody("userID", userID);
			}
			// Same PlayerProfile request as the Task overload, deferred behind a Request; an empty
			// userID sends an empty body.
			return new Request<CommanderInfo>((s, f) => client.POST<CommanderInfo>(s, f));

		}

		public Request<CommanderInfo> LoadPlayerProfile2(string userID, string name, string urlAvatar)
		{
			string controller = "Player";
			var client = new HTTPWrapper(url, controller, "PlayerProfile");
			if (!string.IsNullOrEmpty(userID))
			{
				client.AddBody("userID", userID);
			}
			if (!string.IsNullOrEmpty(name))
			{
				client.AddBody("name", name);
			}
			if (!string.IsNullOrEmpty(urlAvatar))
			{
				client.AddBody("urlAvatar", urlAvatar);
			}
			return new Request<CommanderInfo>((s, f) => client.POST<CommanderInfo>(s, f));
		}

        public Request<bool> InstallPartShip(string userID, string tagShip, string tagPart)
        {
            var client = new HTTPWrapper(url, "Player", "InstallPartShip");
            // As in SocialLink, tagShip and tagPart are sent only when userID is non-empty.
            if (!string.IsNullOrEmpty(userID))
            {
                client.AddBody("userID", userID);
                client.AddBody("tagShip", tagShip);
                client.AddBody("tagPart", tagPart);
            }
            return new Request<bool>((s, f) => client.GET(s, f));
        }

        public Request<bool> UsePartShip(string userID, string tagShip, string tagPart)
        {
            // Same fields and rule as InstallPartShip, but the wrapper gets an extra false
            // constructor argument.
            var client = new HTTPWrapper(url, "Player", "UsePartShip", false);
            if (!string.IsNullOrEmpty(userID))
            {
                client.AddBody("userID", userID);
                client.AddBody("tagShip", tagShip);
                client.AddBody("tagPart", tagPart);
            }
            return new Request<bool>((s, f) => client.GET(s, f));
        }

        public Request<CommanderInfo> LoadPlayerProfile(string userID)
		{
			// Builds a request identical to the one-argument LoadPlayerProfile2.
			var client = new HTTPWrapper(url, "Player", "PlayerProfile");
			if (!string.IsNullOrEmpty(userID))
			{
				client.AddBody("userID", userID);
			}
			return new Request<CommanderInfo>((s, f)=> client.POST<CommanderInfo>(s, f));

		}



		/// <summary>
		/// Echo response
		/// </summary>
		public Task Echo(Action<string> callback, Action<string> onError = null)
		{
			string controller = "Player";
			// onError is forwarded to GET, so this overload can report failures; the false flag
			// matches UsePartShip.
			var client = new HTTPWrapper(url, controller, "Echo", false);
			return (new Task(client.GET<string>(data => { callback?.Invoke(data); }, onError)));
		}

		public Request<string> Echo()
		{
			string controller = "Player";
			// Built like the interval ping, without the false flag that the callback overload
			// passes.
			var client = new HTTPWrapper(url, controller, "Echo");
            return new Request<string>((s, f) => client.GET<string>(s, f));
		}

		public Task LoadPlayerProfile(string userID, string name, string urlAvatar, Action<CommanderInfo> callback, Action<string> onError = null)
		{
			string controller = "Player";
			var client = new HTTPWrapper(url, controller, "PlayerProfile");

			if (!string.IsNullOrEmpty(userID))
			{
				client.AddBody("userID", userID);
			}
			if (!string.IsNullOrEmpty(name))
			{
				client.AddBody("name", name);
			}
			if (!string.IsNullOrEmpty(urlAvatar))
			{
				client.AddBody("urlAvatar", urlAvatar);
			}
			// Unlike the two-argument Task overload, this one forwards onError to POST.
			return new Task(client.POST<CommanderInfo>((data) => { callback?.Invoke(data); }, onError));
		}

		public Task StartFight(string player1, string player2, Action<FightInfo> callback)
		{
			string controller = "Player";
			var client = new HTTPWrapper(url, controller, "GetFight");
			// Both player IDs are always sent, even when null or empty; the reply is parsed from
			// JSON into FightInfo.
			client.AddBody("player1", player1);
			client.AddBody("player2", player2);
            return new Task(client.GETJson<FightInfo>((data) => { callback?.Invoke(data); }));
		}

		public Request<string> FinishFight(int idFight, string idWinner, bool capitualtion = false)
		{
			string controller = "Player";
			var client= new HTTPWrapper(url, controller, "SetFight");
			// The id goes as decimal text; for example, 42 becomes "42".
			client.AddBody("idFight", idFight.ToString());

			client.AddBody("idWinner", idWinner);
			// bool.ToString yields "True" or "False" with a capital letter, so that exact text is
			// what the server receives under this key.
			client.AddBody("capitualtion", capitualtion.ToString());

            return new Request<string>((s, e) => client.POST<string>(s, e));
		}

		public Task AddShip(string userID, Action<string> callback)
		{
			string controller = "Player";
			var client = new HTTPWrapper(url, controller, "AddShip");
			client.AddBody("userID", userID);
            return new Task(client.GET<string>((data) => { callback?.Invoke(data); }));
		}

		public Task BoostUpgrade(string userID, int place, Action<string> callback)
		{
			string controller = "Player";
			var client = new HTTPWrapper(url, controller, "BoostUpgrade");
			client.AddBody("userID", userID);
			// place is sent as text; for example, 3 becomes "3".
			client.AddBody("place", place.ToString());
            return new Task(client.POST<string>((data) => { callback?.Invoke(data); }));
		}

		public Task StatusUpgrades(string userID, Action<string> callback)
		{
			string controller = "Player";
			var client = new HTTPWrapper(url, controller, "StatusUpgrades");
			client.AddBody("userID", userID);
            return new Task(client.POST<string>((data) => { callback?.Invoke(data); }));
		}

		public Task BuyUpgradeForBaza(string userID, string idUpgradeStructure, int place, Action<string> callback)
		{
			string controller = "Player";
			var client = new HTTPWrapper(url, controller, "BuyUpgradeForBaza");
			client.AddBody("userID", userID);
			client.AddBody("idUpgradeStructure", idUpgradeStructure);
			client.AddBody("place", place.ToString());

            return new Task(client.POST<string>((data) => { callback?.Invoke(data); }));
		}

		public Task LoadPosition(string nameLeaderboard, string userID, Action<int> callback)
		{
			string controller = "Leaderboard";
			var client = new HTTPWrapper(url, controller, "Position");
			// Only userID and the leaderboard name are sent, with no score; the reply is read as
			// an int.
			client.AddBody("userID", userID);
			client.AddBody("nameLeaderboard", nameLeaderboard);
            return new Task(client.GET<int>((data) => { callback?.Invoke(data); }));
		}

		public Request<int> LoadPosition(string nameLeaderboard, string userID, int score)
		{
			var client = new HTTPWrapper(url, "Leaderboard", "Position");
			client.AddBody("userID", userID);
			client.AddBody("nameLeaderboard", nameLeaderboard);
			// Unlike the callback overload, this one also sends the score; for example, 1500 goes
			// as "1500".
			client.AddBody("score", score.ToString());
			return new Request<int>((s,e)=> client.GET<int>(s, e));
		}

		public Request<int> LoadPositionOrMax(string nameLeaderboard, string userID, int score)
		{
			// Same three fields as LoadPosition, sent to the PositionOrMax action instead.
			var client = new HTTPWrapper(url, "Leaderboard", "PositionOrMax");
			client.AddBody("userID", userID);
			client.AddBody("nameLeaderboard", nameLeaderboard);
			client.AddBody("score", score.ToString());
			return new Request<int>((s, e) => client.GET<int>(s, e));
		}

		public Task LoadScore(string nameLeaderboard, string userID, string name, int score, Action<FlagStats> callback)
		{
			string controller = "Leaderboard";
			var client = new HTTPWrapper(url, controller, "Score");
			client.AddBody("userID", userID);
			client.AddBody("nameLeaderboard", nameLeaderboard);
			client.AddBody("score", score.ToString());
            return new Task(client.GETJson<FlagStats>((data) => { callback?.Invoke(data); }));
		}

        public Task LoadScores(string nameLeaderboard, int startPos, int count, Action<List<FlagStats>> callback)
        {
            string controller = "Leaderboard";
            var client = new HTTPWrapper(url, controller, "Scores");
            client.AddBody("nameLeaderboard", nameLeaderboard);
            client.AddBody("startPos", startPos.ToString());
            // count is sent under the key countUsers; with startPos 0 and count 10 the body holds
            // "0" and "10".
            client.AddBody("countUsers", count.ToString());
            return new Task(client.GETJson<List<FlagStats>>((data) => { callback?.Invoke(data); }));
        }

        public Request<List<FlagStats>> LoadScores(string nameLeaderboard, int startPos, int count)
        {
            var client = new HTTPWrapper(url, "Leaderboard", "Scores");
            client.AddBody("nameLeaderboard", nameLeaderboard);
            client.AddBody("startPos", startPos.ToString());
            client.AddBody("countUsers", count.ToString());
            return new Request<List<FlagStats>>((s, e) => client.GETJson<List<FlagStats>>(s, e));
        }
        public Request<string> FindEnemey(string userID, string nameLeaderboard)
		{
			// Sent to the GoodEnemy action; the reply comes back as a plain string.
			var client = new HTTPWrapper(url, "Player", "GoodEnemy");
			client.AddBody("userID", userID);
			client.AddBody("nameLeaderboard", nameLeaderboard);
			return new Request<string>((s, e)=> client.GET<string>(s, e));
		}

		public Request<bool> ChangeNickname(string userID, string newNickname)
		{
			var client = new HTTPWrapper(url, "Player", "ChangeNickname");
			client.AddBody("userID", userID);
			// The server key is all lowercase, newnickname, unlike the parameter name.
			client.AddBody("newnickname", newNickname);
			return new Request<bool>((s, e) => client.GET<bool>(s, e));
		}

		public Request<bool> RewardForAds(string userID)
		{
			// This overload targets RewardForAds and reads a bool, while the two-argument overload
			// targets RewardForAds2 and parses a ResourcePackage from JSON.
			var client = new HTTPWrapper(url, "Player", "RewardForAds");
			client.AddBody("userID", userID);
			client.AddBody("password", "REWARD_COIN_PASSWORD");
			return new Request<bool>((s, e) => client.GET<bool>(s, e));
		}

        public Request<ResourcePackage> RewardForAds(string userID, string idPackage)
        {
            var client = new HTTPWrapper(url, "Player", "RewardForAds2");
            client.AddBody("userID", userID);
            client.AddBody("password", "REWARD_RESOURCE_PASSWORD");
            // The package id goes under the key tagPackage.
            client.AddBody("tagPackage", idPackage);
            return new Request<ResourcePackage>((s, e) => client.GETJson<ResourcePackage>(s, e));
        }

		public Request<List<GroupUnitInfo.Unit>> LoadShipsInfo()
		{
			// Sends no body fields; the reply is parsed from JSON as a list of units.
			var client = new HTTPWrapper(url, "Player", "ShipsInfo");
			return new Request<List<GroupUnitInfo.Unit>>((s, e) => client.GETJson<List<GroupUnitInfo.Unit>>(s, e));
		}

		public Request<string[][]> LoadGameConfig(string sheet)
		{
			// Uses the two-argument wrapper constructor with the Apps Script address instead of
			// url plus controller and action. ssid, sheet and action=GetData travel as body
			// fields, and the reply is parsed as a jagged string array.
			var client = new HTTPWrapper(urlgooglesheet, true);
			client.AddBody("ssid", "SPREADSHEET_ID");
			client.AddBody("sheet", sheet);
			client.AddBody("action", "GetData");
			return new Request<string[][]>((s, e) => client.GETJson<string[][]>(s, e));
		}

		public Request<List<string>> ChangeAttackShip(string userID)
		{
			var client = new HTTPWrapper(url, "Player", "ChangeAttackShip");
			client.AddBody("userID", userID);
			return new Request<List<string>>((s, f) => client.GETJson<List<string>>(s, f));
		}

		public Request<List<string>> ChangeAttackShip(string userID, string shipID)
		{
			// The one-argument overload calls ChangeAttackShip; this one calls ChangeAttackShip2
			// and adds shipID. Both parse a list of strings.
			var client = new HTTPWrapper(url, "Player", "ChangeAttackShip2");
			client.AddBody("userID", userID);
			client.AddBody("shipID", shipID);

			return new Request<List<string>>((s, f) => client.GETJson<List<string>>(s, f));
        }

		public Request<bool> AddFriend(string userID, string friendID)
		{
			var client = new HTTPWrapper(url, "Player", "AddFriend");
			client.AddBody("userID", userID);
			client.AddBody("friendID", friendID);
			// POST with a bool result, read through the wrapper's POST rather than GETJson.
			return new Request<bool>((s, f) => client.POST<bool>(s, f));
		}

		public Request<List<FriendData>> LoadFriends(string userID)
		{
			var client = new HTTPWrapper(url, "Player", "LoadFriends");
			client.AddBody("userID", userID);
			return new Request<List<FriendData>>((s, f) => client.GETJson<List<FriendData>>(s, f));
		}
        
        public Request<List<Product>> LoadShopProducts(string userID)
        {
            var client = new HTTPWrapper(url, "Player", "LoadShopProducts");
            client.AddBody("userID", userID);
            // Offset.Hours is only the whole-hour part of the local UTC offset; for example,
            // +05:30 sends "5" and -03:30 sends "-3", and minutes are dropped.
            client.AddBody("offsetLocalHours", DateTimeOffset.Now.Offset.Hours.ToString());

            return new Request<List<Product>>((s, f) => client.GETJson<List<Product>>(s, f));
        }

        public Request<List<Product>> LoadAllShopProducts()
        {
            // Sends no userID, unlike LoadShopProducts, and targets the Products action.
            var client = new HTTPWrapper(url, "Player", "Products");

            return new Request<List<Product>>((s, f) => client.GETJson<List<Product>>(s, f));
        }

        public Request<bool> SavePurchasing(string userID, string idProduct, string tokenRecept)
        {
            var client = new HTTPWrapper(url, "Player", "SavePurchasing");
            client.AddBody("userID", userID);
            client.AddBody("idProduct", idProduct);
            client.AddBody("tokenRecept", tokenRecept);
            // Same whole-hour offset as LoadShopProducts; the purchase is sent by POST and the
            // reply is read as a bool.
            client.AddBody("offsetLocalHours", DateTimeOffset.Now.Offset.Hours.ToString());
            return new Request<bool>((s, f) => client.POST<bool>(s, f));
        }

        public Request<ResourcePackage> LoadDalyDealsBox(string userID, string idProduct)
        {
            // Reply is parsed from JSON into a ResourcePackage, the same result type as the
            // two-argument RewardForAds.
            var client = new HTTPWrapper(url, "Player", "DalyDealsBox");
            client.AddBody("userID", userID);
            client.AddBody("idProduct", idProduct);
            return new Request<ResourcePackage>((s, f) => client.GETJson<ResourcePackage>(s, f));
        }

        public Request<bool> TestCoin(string userID)
        {
            // Sends userID plus a fixed password field and reads a bool, in the same shape as the
            // one-argument RewardForAds.
            var client = new HTTPWrapper(url, "Player", "TestCoin");
            client.AddBody("userID", userID);
            client.AddBody("password", "TEST_COIN_PASSWORD");
            return new Request<bool>((s, e) => client.GET<bool>(s, e));
        }
    }
}
