/*
 * Drives the quest client against the local game server while frames run on EngineLoop. Each test
 * resets the loop and starts the server if it is not running. It then waits on every asynchronous
 * reply by pumping frames until a flag set in the reply's callback flips. The manager tests load a
 * user through Load, send actions, watch Rewards fill and then issue a reward. The other tests
 * call QuestSystemHTTP directly. Each test uses its own user name.
 */
using System.Linq;
using AwardSystem;
using QuestSystem;
using QuestSystemUnity;
using UnityEngine;
using Xunit;

/// <summary>
/// Classes in the "Engine" collection run one at a time under xUnit, which these tests rely on
/// because they share the static engine loop and the server.
/// </summary>
[Collection("Engine")]
public class QuestClientTests
{
	/// <summary>
	/// Returns the manager only after its init callback has fired, so callers can read its quest
	/// lists at once; a timeout in Pump fails the test here.
	/// </summary>
	static QuestSystemManager Load(string user)
	{
		bool init = false;
		var manager = new QuestSystemManager(user, LocalServer.Url, () => init = true);
		Assert.True(LocalServer.Pump(() => init));
		return manager;
	}

	[Fact]
	public void ManagerLoadsQuestsCompletesOneByActionAndIssuesItsReward()
	{
		EngineLoop.Reset();
		LocalServer.Start();
		var manager = Load("quest-u1");
		Assert.Equal(2, manager.QuestsData.Count);
		Assert.All(manager.QuestSnapshots, s => Assert.Equal(QuestStatus.Issued, s.Status));

		manager.CallAction("TutorialDone");
		// Rewards fills only after the server has answered, so its count is polled frame by frame.
		Assert.True(LocalServer.Pump(() => manager.Rewards.Count == 1));
		var reward = manager.Rewards[0];
		Assert.Equal(("TutorialDone", QuestStatus.Completed), (reward.questData.QuestDataID, reward.questSnapshot.Status));

		ItemData[] issued = null;
		// After the issue reply arrives, the reward is expected to be gone from Rewards.
		manager.IssueReward(reward.awards.ToArray(), reward.questSnapshot.ID, items => issued = items);
		Assert.True(LocalServer.Pump(() => issued != null));
		Assert.Equal("Experence+100", issued.Single().ItemDataID);
		Assert.Empty(manager.Rewards);
		manager.Destroy();
	}

	[Fact]
	public void RewardIsIssuedStraightAfterTheQuestIsCompletedAsTheTestPanelAsks()
	{
		EngineLoop.Reset();
		LocalServer.Start();
		var http = new QuestSystemHTTP("quest-u4", LocalServer.Url);
		QuestSnapshot[] done = null;
		// Here the action key carries the "Action." prefix, while CallAction takes the bare name.
		http.SendActions(new System.Collections.Generic.Dictionary<string, object> { { "Action.TutorialDone", 1 } }, s => done = s);
		Assert.True(LocalServer.Pump(() => done != null));
		ItemData[] issued = null;
		http.IssueReward(new[] { new ItemData { ItemDataID = "Experence+100" } }, done[0].ID, items => issued = items);
		Assert.True(LocalServer.Pump(() => issued != null));
		Assert.Equal("Experence+100", issued.Single().ItemDataID);
	}

	[Fact]
	public void ActionsOfOneFrameGoAsOneBatch()
	{
		EngineLoop.Reset();
		LocalServer.Start();
		var manager = Load("quest-u2");
		// No frame runs between the two calls, so both fall in the same frame and must still
		// produce exactly one reward.
		manager.CallAction("TroopAttack", 6);
		manager.CallAction("TroopAttack", 4);
		Assert.True(LocalServer.Pump(() => manager.Rewards.Count == 1));
		Assert.Equal("Gold+500", manager.Rewards[0].awards.Single().ItemDataID);
		manager.Destroy();
	}

	[Fact]
	public void ClosedUnfinishedQuestFailsAndServerErrorsLeaveTheQuestsAsTheyWere()
	{
		EngineLoop.Reset();
		LocalServer.Start();
		string responseError = null;
		System.Action<string> onError = e => responseError = e;
		// Server errors reach the test only through this logger event; the handler is removed in
		// finally so it cannot fire in later tests.
		Helpers.Logger.Log.onAddResponseError += onError;
		try
		{
			var http = new QuestSystemHTTP("quest-u3", LocalServer.Url);
			bool opened = false;
			// OpenQuest returns a task that is polled until it stops running; for an unknown quest
			// the success callback never runs.
			var unknown = http.OpenQuest("NoSuchQuest", s => opened = true);
			Assert.True(LocalServer.Pump(() => !unknown.Running));
			Assert.False(opened);
			Assert.Contains("404", responseError);

			var manager = Load("quest-u3");
			responseError = null;
			// A string where a number is expected makes the server answer 500, and the snapshots
			// must keep their Issued status.
			manager.CallAction("TroopAttack", (object)"abc");
			Assert.True(LocalServer.Pump(() => responseError != null));
			Assert.Contains("500", responseError);
			Assert.All(manager.QuestSnapshots, s => Assert.Equal(QuestStatus.Issued, s.Status));

			QuestSnapshot[] closed = null;
			manager.CloseQuest(manager.QuestSnapshots[0].ID, s => closed = s);
			Assert.True(LocalServer.Pump(() => closed != null));
			Assert.Equal(QuestStatus.Failed, closed.Single().Status);
			manager.Destroy();
		}
		finally
		{
			Helpers.Logger.Log.onAddResponseError -= onError;
		}
	}
}
