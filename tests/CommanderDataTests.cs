/*
 * Exercises the commander data code through its public calls: PartShipUtils fitting parts into
 * slots and raising ranks, RewardBox drawing parts, FleetData picking ships, and CommanderInfo and
 * FightInfo keeping nested data behind JSON text properties. The asserted numbers pin the game's
 * current cost, rank-limit and box tables, so changing those tables means changing these
 * expectations.
 */
using System.Collections.Generic;
using System.Linq;
using CommanderData;
using Newtonsoft.Json;
using Xunit;

public class CommanderDataTests
{
	/// <summary>
	/// Gives a unit with all five slots present and empty; the CheckSlots test builds one without
	/// them instead.
	/// </summary>
	static GroupUnitInfo.Unit Unit(string id)
	{
		GroupUnitInfo.Slot S() => new GroupUnitInfo.Slot();
		return new GroupUnitInfo.Unit { id = id, speed = S(), rotate = S(), defence = S(), attackSide = S(), capture = S() };
	}

	[Fact]
	public void PartsFillASlotThenRaiseItsRankAndComeBackOut()
	{
		var utils = PartShipUtils.Instance;
		var unit = Unit("shun");
		var part = new PartShipData { ID = "speed", Count = 4 };
		// Three of the four speed parts fill the slot, and the callback is last seen with 0. A
		// fourth setup is refused. UpRank then spends the three parts to reach rank 1, leaving 1
		// in stock, and a second UpRank at once returns 0.
		int raisedFrom = -1;
		for (int i = 0; i < 3; i++)
			Assert.True(utils.SetupPart(part, unit, r => raisedFrom = r));
		Assert.Equal(0, raisedFrom);
		Assert.False(utils.SetupPart(part, unit));
		Assert.Equal(1, utils.UpRank(unit, "speed"));
		Assert.Equal((1, 0, 1), (unit.speed.currentRank, unit.speed.countDetails, part.Count));
		Assert.Equal(0, utils.UpRank(unit, "speed"));

		// Taking the part back from rank 1 drops the slot to rank 0 with 2 details and returns one
		// part to stock, so Count goes from 1 to 2.
		Assert.True(utils.UnsetupPart(part, unit));
		Assert.Equal((0, 2, 2), (unit.speed.currentRank, unit.speed.countDetails, part.Count));
		// From a fresh unit, whose speed slot is empty, UnsetupPart gives false and leaves Count
		// at 0.
		var none = new PartShipData { ID = "speed", Count = 0 };
		Assert.False(utils.UnsetupPart(none, Unit("shun")));
		Assert.Equal(0, none.Count);
		// An id with no cost or slot, such as "hull", gives 0 from CostSetupPart and -1 from
		// MaxRankForSlot.
		Assert.Equal((400, 200, 0), (utils.CostSetupPart("speed"), utils.CostSetupPart("attack"), utils.CostSetupPart("hull")));
		Assert.Equal((5, 20, -1), (utils.MaxRankForSlot("shun", "rotate"), utils.MaxRankForSlot("shun", "defence"), utils.MaxRankForSlot("shun", "hull")));
	}

	[Fact]
	public void ExplosionPartsGoOnlyToKamikazeAndEmptyStockChangesNothing()
	{
		var utils = PartShipUtils.Instance;
		// A frig refuses explosion parts and a kamikaze takes them into attackSide. A part with
		// Count 0 still reports true but adds nothing, and a null part gives false.
		Assert.False(utils.SetupPart(new PartShipData { ID = "explosion", Count = 1 }, Unit("frig")));
		var kamikaze = Unit("kamikaze");
		Assert.True(utils.SetupPart(new PartShipData { ID = "explosion", Count = 1 }, kamikaze));
		Assert.Equal(1, kamikaze.attackSide.countDetails);
		var empty = new PartShipData { ID = "attack", Count = 0 };
		Assert.True(utils.SetupPart(empty, kamikaze));
		Assert.Equal(1, kamikaze.attackSide.countDetails);
		Assert.False(utils.SetupPart(null, kamikaze));
	}

	[Fact]
	public void CheckSlotsGivesOldSavesSlotsByExpAndCutsRanksToTheLimit()
	{
		// old has null slots, so with 30000 exp CheckSlots gives it speed 0, defence 4 and
		// attackSide 4. over, a frig, has speed 9 and defence 30, which are cut to its limits of 5
		// and 20.
		var old = new GroupUnitInfo.Unit { id = "shun" };
		var over = Unit("frig");
		over.speed.currentRank = 9;
		over.defence.currentRank = 30;
		PartShipUtils.CheckSlots(new GroupUnitInfo { Units = new List<GroupUnitInfo.Unit> { old, over } }, 30000);
		Assert.Equal((0, 4, 4), (old.speed.currentRank, old.defence.currentRank, old.attackSide.currentRank));
		Assert.Equal((5, 20), (over.speed.currentRank, over.defence.currentRank));
	}

	[Fact]
	public void RewardBoxesDrawPartsByTypeAndRank()
	{
		// -1 gives 0, 0 gives 1, 115 gives 3, and both 460 and 9999 give 5.
		Assert.Equal((0, 1, 3, 5, 5), (RewardBox.GetRank(-1), RewardBox.GetRank(0), RewardBox.GetRank(115), RewardBox.GetRank(460), RewardBox.GetRank(9999)));

		// Type 0 at rank 1 draws 1 to 3 parts with distinct ids. Type 1 at rank 5 draws 24 to 30
		// parts, 1 to 3 of them speed or rotate. Type 3 at rank 5 draws exactly 5, 3 of them speed
		// or rotate. Type 2 at rank 1 draws none.
		var wood = new RewardBox(0, 1);
		Assert.InRange(wood.parts.Sum(p => p.Count), 1, 3);
		Assert.All(wood.parts, p => Assert.Contains(p.ID, new[] { "defence", "attack", "explosion", "captured" }));
		Assert.Equal(wood.parts.Count, wood.parts.Select(p => p.ID).Distinct().Count());

		var metal = new RewardBox(1, 5);
		Assert.InRange(metal.parts.Where(p => p.ID == "speed" || p.ID == "rotate").Sum(p => p.Count), 1, 3);
		Assert.InRange(metal.parts.Sum(p => p.Count), 24, 30);

		var fixedBox = new RewardBox(3, 5);
		Assert.Equal(3, fixedBox.parts.Where(p => p.ID == "speed" || p.ID == "rotate").Sum(p => p.Count));
		Assert.Equal(5, fixedBox.parts.Sum(p => p.Count));
		Assert.Empty(new RewardBox(2, 1).parts);
	}

	[Fact]
	public void FleetPicksOneShipOfEachTypeItHas()
	{
		// Four ships span three type numbers, so the pick keeps one per type, in type order 1, 2,
		// 3.
		var picked = FleetData.RandomShips(new List<string> { "shun", "occupier", "pyro", "frig" });
		Assert.Equal(3, picked.Count);
		Assert.Equal(new[] { 1, 2, 3 }, picked.Select(FleetData.GetTypeNumber));
		Assert.Equal(new[] { "kamikaze" }, FleetData.RandomShips(new List<string> { "kamikaze" }));
		// The ship named last is avoided when another is listed and is returned when it is the
		// only one.
		Assert.Equal("linkor", FleetData.RandomOneShip(new List<string> { "frig", "linkor" }, 3, "frig"));
		Assert.Equal("frig", FleetData.RandomOneShip(new List<string> { "frig" }, 3, "frig"));
	}

	[Fact]
	public void CommanderAndFightKeepTheirNestedDataAsJsonText()
	{
		var commander = new CommanderInfo
		{
			ID = "u1",
			Fleet = new FleetInfo { units = new GroupUnitInfo { Units = new List<GroupUnitInfo.Unit> { Unit("shun") } } },
			PartsShip = new List<PartShipData> { new PartShipData { ID = "attack", Count = 3 } },
			Stats = new CommanderInfo.Statistics { FightsWin = 7 },
			AttackShips = new List<string> { "frig" },
		};
		// Only the Json strings are copied, so each nested object here is rebuilt from its text.
		var copy = new CommanderInfo { FleetJson = commander.FleetJson, PartsShipJson = commander.PartsShipJson, StatsJson = commander.StatsJson, AttackJson = commander.AttackJson };
		Assert.Equal("shun", copy.Fleet.units.Units[0].id);
		Assert.Equal(3, copy.PartsShip[0].Count);
		Assert.Equal(7, copy.Stats.FightsWin);
		Assert.Equal(new List<string> { "frig" }, copy.AttackShips);

		// Empty or null JSON gives default objects rather than null. Serializing a commander
		// leaves the Json text properties out.
		var empty = new CommanderInfo { FleetJson = "", PartsShipJson = null, StatsJson = "", AttackJson = "", DalyDealsJson = "", BazaJson = null };
		Assert.NotNull(empty.Fleet);
		Assert.NotNull(empty.Baza);
		Assert.Empty(empty.PartsShip);
		Assert.Equal(0, empty.Stats.FightsWin);
		Assert.Empty(empty.DalyDeals.deals);
		Assert.DoesNotContain("Json", JsonConvert.SerializeObject(commander));

		var fight = new FightInfo { RewardPartsWin = new List<PartShipData> { new PartShipData { ID = "speed", Count = 1 } } };
		fight.SetPlayer1(commander);
		var stored = new FightInfo { RewardPartsWinJson = fight.RewardPartsWinJson, RewardPartsFailJson = "" };
		Assert.Equal("speed", stored.RewardPartsWin[0].ID);
		Assert.Empty(stored.RewardPartsFail);
		Assert.Equal("u1", fight.Player1ID);
	}
}
