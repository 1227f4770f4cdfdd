/*
 * Keeps a client-side copy of one user's quest definitions, quest snapshots and pending rewards,
 * and batches player actions for the server. The constructor loads definitions and then snapshots.
 * It requests awards for finished quests, closes quests whose definition has DestroyWithSession
 * equal to 1, and then starts the UpdateSends loop. The CallAction overloads fill the actions
 * dictionary. UpdateSends flushes that dictionary, merges the returned snapshots and calls
 * RecieveAward for finished ones. IssueReward trims the Rewards entries as items are issued.
 */
using System;
using QuestSystem;
using System.Collections.Generic;
using System.Linq;
using AwardSystem;
using System.Collections;
using TaskManager;

namespace QuestSystemUnity
{
	public class QuestSystemManager
	{
		QuestSystemHTTP http;
		public List<QuestData> QuestsData {get;private set;}
		public List<QuestSnapshot> QuestSnapshots {get;private set;}
		public List<Reward> Rewards = new List<Reward>();
		Task updateQuestStatus;

		Dictionary<string ,object> actions = new Dictionary<string, object>();

		public QuestSystemManager(string userID, string urlRootAPI, System.Action onFinishInit)
		{
			QuestSnapshots =  new List<QuestSnapshot>();
			QuestsData =  new List<QuestData>();
			
			http = new QuestSystemHTTP(userID, urlRootAPI);

			http.GetQuestData((dataQuest)=>
			{
				QuestsData.AddRange(dataQuest);	
				// Snapshots are requested only inside the definitions callback, so QuestsData is
				// already filled for the DestroyWithSession lookup below.
				http.GetQuestsSnapshot( x => 
				{
					// This runs before any RecieveAward call because CreateReward looks the
					// snapshot up in QuestSnapshots.
					QuestSnapshots.AddRange(x);

					foreach (var snap in x)
					{
						if(snap.Status == QuestStatus.Failed || snap.Status == QuestStatus.Completed)
						{
							RecieveAward(snap.ID);	
						}
						if (QuestsData.FirstOrDefault(q=>q.QuestDataID == snap.QuestDataID).DestroyWithSession == 1)
						{
							CloseQuest(snap.ID, (a)=>
							{
								a.ToList().ForEach(s=>
								{
									RecieveAward(s.ID);	
								});
							});
						}
					}

					// Both lists are loaded at this point, but the award and close requests
					// started above may still be pending.
					if (onFinishInit != null) {
						onFinishInit();
					}

					updateQuestStatus = new Task (UpdateSends (), true);
				});
			});
		}

		public void Destroy()
		{
			// updateQuestStatus is assigned only at the end of initialization, so a call before
			// then finds it null.
			updateQuestStatus.Stop();
		}

		public void CallAction(string action, int arg){
			var action_ = "Action." + action;
			if (actions.ContainsKey (action_)) {
				// Counts accumulate: calling CallAction("TroopAttack", 2) twice stores 4. A
				// non-numeric value stored by the object overload makes Convert.ToInt32 throw
				// here.
				actions[action_] =  (Convert.ToInt32(actions[action_]) + arg);
			} else {
				actions.Add(action_, arg);
			}

		}
		public void CallAction(string action){
			var action_ = "Action." + action;
			if (actions.ContainsKey (action_)) {
				actions[action_] =  (Convert.ToInt32(actions[action_]) + 1);
			} else {
				UnityEngine.Debug.Log(action_);
				actions.Add(action_, 1);
			}

		}
		public void CallAction(string action, object data){
			var action_ = "Action." + action;

			UnityEngine.Debug.Log(action_ + "." + data);
			// A second call with the same action in one batch replaces the earlier data.
			actions[action_] = data;
		}

		public void CloseQuest(string idQuestSnapshot, System.Action<QuestSnapshot[]> callback)
		{
			UnityEngine.Debug.Log("CloseQuest");
			http.CloseQuests(idQuestSnapshot, callback);
		}
		public void IssueReward(ItemData[] items, string idQuestSnapshot, Action<ItemData[]> onIssuedReward)
		{
			http.IssueReward(items, idQuestSnapshot, (x) =>
			{
				List<ItemData> listItems = x.ToList();
				var rew = Rewards.FirstOrDefault(t=>t.questSnapshot.ID == idQuestSnapshot);
				if(rew != null)
				{
					// Removes every award whose ItemDataID was issued. With awards A and B and
					// only A issued, B remains; the Reward itself is dropped once no awards are
					// left.
					if(rew.awards!=null)rew.awards.RemoveAll(t=>listItems.Exists(v=>t.ItemDataID == v.ItemDataID));
					if(rew.awards == null || rew.awards.Count == 0)
					{
						Rewards.Remove(rew);
					}
				}
				if(onIssuedReward!=null)onIssuedReward(x);
			});	
		}
		public IEnumerator UpdateSends() 
		{
			while(true)
			{
				yield return new UnityEngine.WaitForSeconds(0.1f);
				
				if(actions.Count > 0)
				{
					UnityEngine.Debug.Log("UpdateSends " + UnityEngine.Time.time);
					// The batch is cleared as soon as the request starts, so actions called while
					// it is pending go into the next batch.
					http.SendActions(actions, response =>
					{
						List<string> questIDs = response.ToList().ConvertAll(x=>x.ID);
                        
						// Stored snapshots whose IDs come back are removed, then the returned ones
						// are appended.
						QuestSnapshots.RemoveAll(x=>questIDs.Contains(x.ID));
						QuestSnapshots.AddRange(response);
						foreach (var snap in response)
						{
							if(snap.Status == QuestStatus.Failed || snap.Status == QuestStatus.Completed)
							{
								Rewards.RemoveAll(x=>x.questSnapshot.ID == snap.ID);
								RecieveAward(snap.ID);
							}
						}
						UnityEngine.Debug.Log("UpdateSends2 " + UnityEngine.Time.time);
					});
					
					actions.Clear();
				}
			}
		}
		public void RecieveAward(string idQuestSnapshot)
		{

			UnityEngine.Debug.Log("RecieveAward1 " + idQuestSnapshot);
			http.GetRewards(idQuestSnapshot,( x) =>
			{	
				UnityEngine.Debug.Log("Reqward2 " + x );

				if(x != null && x.Length > 0)
				{
					Rewards.Add(CreateReward(x, idQuestSnapshot));                        
				}
				else
				{
					// When no awards are returned, an empty issue ([]) is posted for the snapshot,
					// and a non-empty reply is only logged as a warning.
					IssueReward(new ItemData []{ },idQuestSnapshot , (r)=>
					{
						if(r != null && r.Length > 0)
						{
							UnityEngine.Debug.LogWarning("What! Award!");
						}
					});
				} 
			});
		}
		private Reward CreateReward(ItemData[] awards, string idQuestSnapshot)
		{
			var questSnapshot = QuestSnapshots.FirstOrDefault(item=>item.ID == idQuestSnapshot);
			var dataQuest = QuestsData.FirstOrDefault(item=>item.QuestDataID == questSnapshot.QuestDataID);

			return new Reward
			{
				questSnapshot = questSnapshot,
				questData = dataQuest,
				awards = awards.ToList()
			};
		}
	}
}
