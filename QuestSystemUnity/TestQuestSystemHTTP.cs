/*
 * A Unity test component whose OnGUI buttons call QuestSystemHTTP directly for the configured user
 * and service URL.
 */
using UnityEngine;
using AwardSystem;
using QuestSystem;
using System.Collections.Generic;

namespace QuestSystemUnity
{
	public class TestQuestSystemHTTP : MonoBehaviour {
    	public string userID = "TestUser2013";

		public string urlService = "http://localhost:21623";
		
		public string idSnapshot;
		
		QuestSystemHTTP http;
		// Use this for initialization
		void Start () {
			http = new QuestSystemHTTP(userID, urlService);
		}
		
		public void OnGUI()
		{
			// This button has no handler, so clicking it sends nothing.
			GUILayout.Button("GetQuestData");

			if(GUILayout.Button("SendActions TroopAttack"))
			{
				UnityEngine.Debug.Log("SendActions TroopAttack");
				Dictionary<string, object> actions = new Dictionary<string, object>();
				actions.Add("Action.TroopAttack", 1);
				
				http.SendActions(actions,x=>
				{
					UnityEngine.Debug.Log(x.Length);
				});
			}
			
			if(GUILayout.Button("SendActions TutorialDone"))
			{
				Dictionary<string, object> actions = new Dictionary<string, object>();
				actions.Add("Action.TutorialDone", 1);
				
				http.SendActions(actions,x=>
				{
					UnityEngine.Debug.Log(x.Length);
					if(x.Length > 0)
					{
						// Keeps the first returned snapshot ID, which the IssuedReward button then
						// uses as its target.
						idSnapshot = x[0].ID;
					}
				});
			}
			
			if(GUILayout.Button("IssuedReward"))
			{
				// Only this item's ItemDataID reaches the request body.
				http.IssueReward(new ItemData[]{new ItemData{ ItemDataID = "Experence+100" }},idSnapshot, x=>
				{
					UnityEngine.Debug.Log(x);
				});
			}
		}
	}


}
