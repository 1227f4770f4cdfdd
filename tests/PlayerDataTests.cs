/*
 * Unit tests of the player data types: a backpack keyed by item id, an item's comma-separated
 * sub-item slots, equipment presets kept as JSON, a weighted random pick, copying a profile, and a
 * bounded leaderboard that ranks, evicts and expires scores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LeaderboardSystem;
using MainPlayerData.Backpacks;
using MainPlayerData.Characters;
using MainPlayerData.Items;
using MainPlayerData.User;
using CommanderData;
using Xunit;

public class PlayerDataTests
{
	[Fact]
	public void BackpackAddsFindsAndRemovesItemsById()
	{
		// The second argument is the id that Find and Remove use; the first is the base item id.
		var backpack = new BackpackInfo(new List<ItemPersonalInfo> { new ItemPersonalInfo(1, 10) });
		backpack.Add(new ItemPersonalInfo(2, 20));
		Assert.Equal(2, backpack.Find(20).IteminfoBaseID);
		backpack.Remove(10);
		// Removing an absent id does nothing.
		backpack.Remove(99);
		Assert.Null(backpack.Find(10));
		Assert.Single(backpack.Items);
	}

	[Fact]
	public void SubItemSlotsParseGrowShrinkAndIgnoreOutOfRange()
	{
		// The empty entry is skipped when parsed.
		var item = new ItemPersonalInfo { SubItemsString = "5,,12" };
		Assert.Equal(new[] { 5, 12 }, item.SubItems);
		// Raising the count pads the slots with zeros, so slot 3 exists; slot 9 is out of range
		// and ignored.
		item.AvailableSubItemsCount = 4;
		item.SetSubItem(3, 7);
		item.SetSubItem(9, 1);
		Assert.Equal("5,12,0,7", item.SubItemsString);
		// An out-of-range read gives 0.
		Assert.Equal((7, 0), (item.GetSubItem(3), item.GetSubItem(-1)));
		// A negative count empties the slots.
		item.AvailableSubItemsCount = -3;
		Assert.Empty(item.SubItems);
		Assert.Throws<FormatException>(() => item.SubItemsString = "x");
	}

	[Fact]
	public void EquipmentPresetsAreKeptAsJson()
	{
		var equipment = new EquipmentInfo();
		equipment.presets[1].Weapon2 = 42;
		equipment.presets[1].SetItem((int)EquipmentSlotType.Backpack, 7);
		// Presets carries the presets as a JSON string, and PresetID picks the current one.
		var stored = new EquipmentInfo { Presets = equipment.Presets, PresetID = 1 };
		Assert.Equal((1, 42, 7), ((int)stored.CurrentPreset.Preset, stored.CurrentPreset.Weapon2, stored.CurrentPreset.Backpack));
		Assert.Equal(Enum.GetValues(typeof(EquipmentSlotType)).Length, EquipmentPreset.slotCount);
		equipment.presets = null;
		// No presets serialise to an empty string, and an empty string gives a default preset.
		Assert.Equal("", equipment.Presets);
		Assert.Equal(0, new EquipmentInfo { Presets = "" }.CurrentPreset.Weapon2);
	}

	[Fact]
	public void FrequencyArrayPicksByWeight()
	{
		var array = new FrequencyArray<string>();
		Assert.False(array.GetRandomValue(0.5f, out _));
		array.Add("rare", 1);
		array.Add("common", 3);
		// Weights 1 and 3 total 4: values up to 0.25 fall on rare and values above it on common;
		// an empty array or 1.5 gives false.
		Assert.True(array.GetRandomValue(0.25f, out var a));
		Assert.True(array.GetRandomValue(0.26f, out var b));
		Assert.Equal(("rare", "common"), (a, b));
		Assert.False(array.GetRandomValue(1.5f, out _));
	}

	[Fact]
	public void PersonalInfoCopyTakesProgressButKeepsIdAndMoney()
	{
		var mine = new PersonalInfo("me", "old") { MoneyGold = 5 };
		// Copy takes the name, rank and experience but keeps the ID and the gold.
		mine.Copy(new PersonalInfo("other", "new") { Rank = 3, Experience = 900, ExpForNextLevel = 1000, MoneyGold = 99 });
		Assert.Equal(("me", "new", 3, 900, 1000, 5), (mine.ID, mine.Name, (int)mine.Rank, mine.Experience, mine.ExpForNextLevel, mine.MoneyGold));
	}

	static FlagStats Flag(string id, int score, DateTime time) => new FlagStats { IDUser = id, Score = score, TimeLastUpdate = time, NameUser = id };

	[Fact]
	public void LeaderboardAddsUpdatesEvictsExpiresAndRanks()
	{
		var now = new DateTime(2026, 1, 10);
		// With these arguments the board holds three scores and drops those past its age limit.
		var board = new Leaderboard<FlagStats>(1, 3, 7, null);
		var removed = new List<FlagStats>();
		board.onRemoveUsers = removed.AddRange;
		board.AddOrUpdateUserScore(Flag("a", 10, now));
		board.AddOrUpdateUserScore(Flag("b", 30, now.AddDays(-8)));
		board.AddOrUpdateUserScore(Flag("a", 15, now));
		// A lower score does not replace the best, so a stays at 15.
		board.AddOrUpdateUserScore(Flag("a", 5, now));
		Assert.Equal(15, board.Scores.First(x => x.IDUser == "a").Score);
		board.AddOrUpdateUserScore(Flag("c", 20, now));

		// The board is full with 30, 20 and 15, so a score of 1 is refused.
		board.AddOrUpdateUserScore(Flag("d", 1, now));
		Assert.DoesNotContain(board.Scores, x => x.IDUser == "d");
		// 25 beats the lowest score, a's, which is evicted and passed to onRemoveUsers.
		board.AddOrUpdateUserScore(Flag("e", 25, now));
		Assert.Equal(new[] { "a" }, removed.Select(x => x.IDUser));
		Assert.Equal(new[] { "b", "e", "c" }, board.RecalculatePosition().Select(x => x.IDUser));
		// A better score for a listed user updates it in place and evicts nobody.
		board.AddOrUpdateUserScore(Flag("e", 28, now));
		Assert.Equal((3, 1, 28), (board.Scores.Count, removed.Count, board.Scores[1].Score));

		// b's score is eight days old, so UpdateLimit removes and returns it.
		Assert.Equal(new[] { "b" }, board.UpdateLimit(now).Select(x => x.IDUser));
		Assert.Equal(new[] { "e", "c" }, board.Scores.Select(x => x.IDUser));
	}
}
