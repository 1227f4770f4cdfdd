// Stand-in for the game's HTTP server, controller SteamwarQuest: quests kept and advanced by QuestSystem.Quest.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using AwardSystem;
using Newtonsoft.Json;
using QuestSystem;

namespace GameServer
{
	public static class SteamwarQuestController
	{
		private static readonly List<QuestData> datas = new List<QuestData>
		{
			Data("TutorialDone", "Action.TutorialDone", "0"),
			Data("TroopAttack10", "Action.TroopAttack", "9")
		};
		private static readonly List<QuestAward> awards = new List<QuestAward>
		{
			new QuestAward { QuestAwardID = "1", QuestDataID = "TutorialDone", QuestStage = "Completed", Item1 = "Experence+100" },
			new QuestAward { QuestAwardID = "2", QuestDataID = "TroopAttack10", QuestStage = "Completed", Item1 = "Gold+500" }
		};
		private static readonly Dictionary<string, List<Quest>> quests = new Dictionary<string, List<Quest>>();

		/// <summary>
		/// A quest of one rule: done when the action's count exceeds more.
		/// </summary>
		private static QuestData Data(string id, string action, string more)
		{
			return new QuestData
			{
				QuestDataID = id,
				Caption = id,
				Description = id,
				MaxInstances = 1,
				QuestConditions = new List<Condition>
				{
					new Condition { ID = id + "1", QuestDataID = id, Stage = QuestStatus.Completed, Expr = ExpressionType.GreaterThan,
						Parameter = new Parameter { Name = action, Amount = more, Type = "Integer" } }
				}
			};
		}

		public static void Add(Dictionary<string, Func<NameValueCollection, object>> a)
		{
			a["SteamwarQuest/QuestsData"] = f => datas;
			a["SteamwarQuest/Quests"] = f => Of(f["userID"]).ConvertAll(q => q.QuestSnapshot);
			a["SteamwarQuest/OpenQuest"] = f =>
			{
				var list = Of(f["userID"]);
				var data = datas.Find(x => x.QuestDataID == f["questID"]);
				if (data == null)
				{
					throw new Fail(404, "No quest " + f["questID"]);
				}
				var open = list.FindAll(q => q.QuestData == data);
				if (open.Count >= data.MaxInstances)
				{
					return open[0].QuestSnapshot;
				}
				list.Add(Issue(f["userID"], data));
				return list.Last().QuestSnapshot;
			};
			a["SteamwarQuest/CloseQuests"] = f =>
			{
				var ids = JsonConvert.DeserializeObject<List<string>>(f["questsID"]);
				return Of(f["userID"]).FindAll(q => ids.Contains(q.QuestSnapshot.ID)).ConvertAll(q => q.Close());
			};
			a["SteamwarQuest/UpdateQuests"] = f =>
			{
				var actions = JsonConvert.DeserializeObject<Dictionary<string, object>>(f["actions"]);
				var touched = Of(f["userID"]).FindAll(q => q.QuestSnapshot.Status <= QuestStatus.Issued
					&& q.QuestSnapshot.Parameters.Exists(p => actions.ContainsKey(p.Name)));
				touched.ForEach(q => actions.ToList().ForEach(x => q.UpdateParameter(x.Key, x.Value)));
				return touched.ConvertAll(q => q.QuestSnapshot);
			};
			a["SteamwarQuest/AwardsQuest"] = f =>
			{
				var s = Award(Snapshot(f["userID"], f["idQuestSnapshot"]));
				return Items(s.Reward ?? new List<string>());
			};
			a["SteamwarQuest/IssueAwards"] = f =>
			{
				var s = Award(Snapshot(f["userID"], f["idQuestSnapshot"]));
				var issued = JsonConvert.DeserializeObject<List<string>>(f["idItems"]).FindAll(x => s.Reward != null && s.Reward.Remove(x));
				// A finished quest with nothing left to give is closed out.
				if (s.Status >= QuestStatus.Completed && (s.Reward == null || s.Reward.Count == 0))
				{
					Of(f["userID"]).RemoveAll(q => q.QuestSnapshot == s);
				}
				return Items(issued);
			};
		}

		/// <summary>
		/// The user's quests; on his first call he is given every quest, issued.
		/// </summary>
		private static List<Quest> Of(string userID)
		{
			List<Quest> list;
			if (!quests.TryGetValue(userID ?? "", out list))
			{
				quests[userID ?? ""] = list = datas.ConvertAll(d => Issue(userID, d));
			}
			return list;
		}

		private static Quest Issue(string userID, QuestData data)
		{
			var quest = new Quest(userID, data);
			quest.QuestSnapshot.Status = QuestStatus.Issued;
			return quest;
		}

		private static QuestSnapshot Snapshot(string userID, string id)
		{
			var quest = Of(userID).Find(q => q.QuestSnapshot.ID == id);
			if (quest == null)
			{
				throw new Fail(404, "No quest snapshot " + id);
			}
			return quest.QuestSnapshot;
		}

		/// <summary>
		/// A finished quest is given the items of its awards for the stage it reached, once.
		/// </summary>
		private static QuestSnapshot Award(QuestSnapshot s)
		{
			if (s.Reward == null && s.Status >= QuestStatus.Completed)
			{
				s.Reward = awards.FindAll(x => x.QuestDataID == s.QuestDataID && x.QuestStage == s.Status.ToString())
					.SelectMany(x => new[] { x.Item1, x.Item2, x.Item3, x.Item4 }).Where(x => x != null).ToList();
			}
			return s;
		}

		private static List<ItemData> Items(List<string> ids)
		{
			return ids.ConvertAll(x => new ItemData { ItemDataID = x, Amount = "1" });
		}
	}
}
