/*
 * Exercises the quest rules end to end. A Quest built from QuestData gets one snapshot parameter
 * per condition. Each UpdateParameter call adds its value to that parameter and returns the status
 * the conditions now give. The tests trace the issue, completion and failure thresholds, closing
 * an unfinished quest, and the packed reward and parameter fields of QuestSnapshot.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using QuestSystem;
using Xunit;

public class QuestTests
{
	/// <summary>
	/// Builds one condition that compares the named parameter, typed by the Type string, against
	/// Amount using expr; Stage is the status that condition stands for.
	/// </summary>
	static Condition Rule(QuestStatus stage, ExpressionType expr, string name, string type, string amount) =>
		new Condition { Stage = stage, Expr = expr, Parameter = new Parameter { Name = name, Type = type, Amount = amount } };

	/// <summary>
	/// Three rules: issued when map equals "harbour", completed when kills exceeds 2, failed when
	/// deaths exceeds 1.5; the new quest's snapshot therefore holds three parameters.
	/// </summary>
	static QuestData Data() => new QuestData
	{
		QuestDataID = "q1",
		QuestConditions = new List<Condition>
		{
			Rule(QuestStatus.Issued, ExpressionType.Equal, "map", "String", "harbour"),
			Rule(QuestStatus.Completed, ExpressionType.GreaterThan, "kills", "Integer", "2"),
			Rule(QuestStatus.Failed, ExpressionType.GreaterThan, "deaths", "Double", "1.5"),
		}
	};

	[Fact]
	public void ParametersMoveAQuestFromNoneToIssuedToCompleted()
	{
		var quest = new Quest("u1", Data());
		Assert.Equal(3, quest.QuestSnapshot.Parameters.Count);
		// Five kills before issue leave the status None, yet they still count: one more kill later
		// makes 6, which exceeds 2 and completes the quest.
		Assert.Equal(QuestStatus.None, quest.UpdateParameter("kills", 5));
		Assert.Equal(QuestStatus.Issued, quest.UpdateParameter("map", "harbour"));
		// An unknown parameter name changes nothing and returns the current status.
		Assert.Equal(QuestStatus.Issued, quest.UpdateParameter("unknown", 1));
		Assert.Equal(QuestStatus.Completed, quest.UpdateParameter("kills", 1));
		Assert.Equal("6", quest.QuestSnapshot.Parameters.Find(p => p.Name == "kills").Amount);

		// Issue and completion rules on one parameter: issuing does not complete the quest.
		var same = new Quest("u4", new QuestData { QuestDataID = "q2", QuestConditions = new List<Condition>
		{
			Rule(QuestStatus.Issued, ExpressionType.GreaterThan, "kills", "Integer", "0"),
			Rule(QuestStatus.Completed, ExpressionType.GreaterThan, "kills", "Integer", "9"),
		} });
		// A value of 1 passes the issue rule (>0) but not the completion rule (>9); the second
		// update makes 2, still Issued, and adding 9 makes 11.
		Assert.Equal(QuestStatus.Issued, same.UpdateParameter("kills", 1));
		Assert.Equal(QuestStatus.Issued, same.UpdateParameter("kills", 1));
		Assert.Equal(QuestStatus.Completed, same.UpdateParameter("kills", 9));
	}

	[Fact]
	public void AnIssuedQuestFailsOnItsFailRuleOrWhenClosedUnfinished()
	{
		var quest = new Quest("u1", Data());
		quest.UpdateParameter("map", "harbour");
		// Deaths accumulate: 1.0 stays under 1.5, and the second 1.0 makes 2.0, which fails the
		// quest.
		Assert.Equal(QuestStatus.Issued, quest.UpdateParameter("deaths", 1.0));
		Assert.Equal(QuestStatus.Failed, quest.UpdateParameter("deaths", 1.0));

		// A device whose culture writes decimals with a comma reads the data's "1.5" as 1.5 too.
		var culture = CultureInfo.CurrentCulture;
		try
		{
			// Under de-DE '.' is a group separator, so a culture-dependent parse would read "1.5"
			// as 15, and 0.5 + 1.5 = 2.0 would then not fail.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			var german = new Quest("u4", Data());
			german.UpdateParameter("map", "harbour");
			Assert.Equal(QuestStatus.Issued, german.UpdateParameter("deaths", 0.5));
			Assert.Equal(QuestStatus.Failed, german.UpdateParameter("deaths", 1.5));
		}
		finally
		{
			// Restored in finally so a failed assertion does not leave later tests running under
			// de-DE.
			CultureInfo.CurrentCulture = culture;
		}

		var closed = new Quest("u2", Data());
		closed.UpdateParameter("map", "harbour");
		// Closing an issued quest that never met its completion rule yields Failed.
		Assert.Equal(QuestStatus.Failed, closed.Close().Status);
		// With no conditions at all, Verification for Completed returns false.
		Assert.False(new Quest("u3", new QuestData { QuestDataID = "none", QuestConditions = new List<Condition>() }).Verification(QuestStatus.Completed));
	}

	[Fact]
	public void SnapshotKeepsRewardsAndParametersPacked()
	{
		var snapshot = new QuestSnapshot { Reward = new List<string> { "gold:10" }, Parameters = new List<Parameter> { new Parameter { Name = "kills", Amount = "3", Type = "Integer" } } };
		// Only the packed fields are copied, so both lists must be rebuilt from them.
		var stored = new QuestSnapshot { RewardsProtobuf = snapshot.RewardsProtobuf, ParametersProtobuf = snapshot.ParametersProtobuf };
		Assert.Equal(new List<string> { "gold:10" }, stored.Reward);
		Assert.Equal("3", stored.Parameters[0].Amount);

		stored.RewardsProtobuf = null;
		stored.ParametersProtobuf = null;
		// Null packed data gives a null reward list but an empty parameter list, and a fresh
		// snapshot packs to an empty value rather than null.
		Assert.Null(stored.Reward);
		Assert.Empty(stored.Parameters);
		Assert.Empty(new QuestSnapshot().RewardsProtobuf);
	}
}
