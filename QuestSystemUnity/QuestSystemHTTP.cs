/*
 * Sends quest-service requests for one user. Each method builds an HTTPWrapper from the root URL
 * plus two name segments, adds body fields, and wraps the GETJson or POST result in a TaskManager
 * Task. Every POST carries the constructor's userID, and list-valued fields are serialized to JSON
 * strings with Newtonsoft.Json. Response data reaches the caller only through the callback, which
 * is skipped when null.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TaskManager;
using System;
using Helpers;
using System.Diagnostics;
using QuestSystem;
using System.Linq;
using AwardSystem;
using System.Collections.Generic;

namespace QuestSystemUnity
{
	public class QuestSystemHTTP
	{
		string userID;
		private string  url = "http://localhost:21623";
		/// <summary>
		/// This is the only constructor, so the root passed here always replaces the default url.
		/// </summary>
		public QuestSystemHTTP(string userID, string urlRootAPI)
		{
			this.url = urlRootAPI;
			this.userID = userID;
		}
		public Task GetQuestData(Action<QuestData[]> callback)
		{
			UnityEngine.Debug.Log("GetQuestData");
			// This is the only GETJson request, and it sends no userID.
			var http = new HTTPWrapper(url, "SteamwarQuest", "QuestsData");
			return new Task( http.GETJson(new System.Action<QuestData[]>((data) => 
			{
				if(callback!=null)callback(data);
			}),null) );
		}

		public Task GetQuestsSnapshot( Action<QuestSnapshot[]> callback ) 
		{
			UnityEngine.Debug.Log("GetQuestsSnapshot");
			var http = new HTTPWrapper(url, "SteamwarQuest","Quests");
			http.AddBody("userID",userID);
			return new Task (http.POST(new System.Action<QuestSnapshot[]>((data) => 
			{
				if(callback!=null)callback(data);
			}),null));
		}

		public Task OpenQuest(string questID,  Action<QuestSnapshot> callback) 
		{
			UnityEngine.Debug.Log("OpenQuest");
			var http = new HTTPWrapper(url, "SteamwarQuest","OpenQuest");
			http.AddBody("userID",userID);
			http.AddBody("questID",questID);
			return new Task (http.POST(new Action<QuestSnapshot>((data) => 
			{
				if(callback!=null)callback(data);
			}),null));
		}
	
		public Task CloseQuests( string questID, Action<QuestSnapshot[]> callback) 
		{
			var http = new HTTPWrapper(url, "SteamwarQuest","CloseQuests");
			http.AddBody("userID",userID);
			// A single ID is sent under questsID as a one-element JSON array, so "q1" becomes
			// ["q1"].
			http.AddBody("questsID", Newtonsoft.Json.JsonConvert.SerializeObject( new List<string>(){questID} ));
			return new Task (http.POST(new Action<QuestSnapshot[]>((data) =>
			{
				if(callback!=null)callback(data);
			}),null));
		}

		public Task IssueReward(ItemData[] items, string idQuestSnapshot, Action<ItemData[]> callback)
		{
			var http = new HTTPWrapper(url, "SteamwarQuest","IssueAwards");

			http.AddBody("userID", userID);
			http.AddBody("idQuestSnapshot", idQuestSnapshot);
			// Only each item's ItemDataID is sent, as a JSON string array. An empty items array
			// sends [], and a null one throws in ToList.
			http.AddBody("idItems", Newtonsoft.Json.JsonConvert.SerializeObject( items.ToList().ConvertAll(x=>x.ItemDataID)));
			
			return new Task (http.POST(new Action<ItemData[]>((data)=>
			{
				if(callback!=null)callback(data);
			}),null));
		}

		public Task GetRewards(string idQuestSnapshot, Action<ItemData[]> callback)
		{
			var http = new HTTPWrapper(url, "SteamwarQuest","AwardsQuest");
			
			http.AddBody("userID", userID);
			http.AddBody("idQuestSnapshot",idQuestSnapshot);		

			return new Task(http.POST(new Action<ItemData[]>((data)=>
			{
				if(callback!=null)callback(data);
			}),null));
		}

		public Task SendActions(Dictionary<string,object> actions, Action<QuestSnapshot[]> callback)
		{
			// When there is nothing to send, no request is made and null is returned instead of a
			// Task.
			if(actions.Count == 0)return null;
			
			var http = new HTTPWrapper(url, "SteamwarQuest", "UpdateQuests");
			http.AddBody("userID",userID); 
			Dictionary<string,object> cloneActions = new Dictionary<string, object>();
			foreach (var item in actions) {
				cloneActions.Add(item.Key, item.Value);
			}
			// The body maps action keys to values, for example {"Action.TroopAttack":1}.
			http.AddBody("actions",Newtonsoft.Json.JsonConvert.SerializeObject(cloneActions));
			UnityEngine.Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(cloneActions));
			return new Task (http.POST(new System.Action<QuestSnapshot[]>((data) => 
			{
				// Unlike the other methods, a null response is dropped here rather than passed to
				// the callback.
				if(data!=null)if(callback!=null)callback(data);
			}),null));
		}
	}
}
