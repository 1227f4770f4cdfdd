/*
 * Tests the level generator's grid, its base colonies and how many colonies, towers and mines it
 * places. A cell's content is packed text that Read turns back into data, or an empty string for
 * an empty cell.
 */
using System.Linq;
using SteamBattleLevelGenerator;
using StorageSystem;
using Xunit;

public class LevelGeneratorTests
{
	static ContentData Read(CellData cell) => cell.content == "" ? null : Packer.Unpack<ContentData>(Packer.StringToByte(cell.content));

	[Fact]
	public void GenerateMakesALevelOfCellsWithColoniesTowersAndMines()
	{
		// Cells run row by row at index z × sizeX + x, so index 6 is (6, 0). The base colonies sit
		// mid-row on the first and last rows, at 6 and 9 × 12 + 6, with sides 2 and 1.
		var level = new Generator().Generate(12, 10, 1, 3, 2, 2, true);
		Assert.Equal((12, 10, 120), (level.sizeX, level.sizeZ, level.cells.Count));
		Assert.Equal((6, 0), (level.cells[6].x, level.cells[6].z));
		var red = Assert.IsType<ColonyPlaceData>(Read(level.cells[6]));
		var blue = Assert.IsType<ColonyPlaceData>(Read(level.cells[9 * 12 + 6]));
		Assert.Equal(("BaseColony", 2, 1), (red.type, (int)red.side, (int)blue.side));

		var placed = level.cells.Where((c, i) => i != 6 && i != 9 * 12 + 6).Select(Read).Where(c => c != null).ToList();
		// Beyond the bases, at most 3 colonies, 2 towers and 2 mines are placed, and at least one
		// piece in all.
		Assert.InRange(placed.Count, 1, 7);
		Assert.All(placed, c => Assert.Contains(c.type, new[] { "Colony", "Tower", "Mine" }));
		Assert.True(placed.Count(c => c.type == "Colony") <= 3 && placed.Count(c => c.type == "Tower") <= 2 && placed.Count(c => c.type == "Mine") <= 2);
		Assert.All(placed.Where(c => c.type != "Colony"), c => Assert.IsType<LevelPlaceData>(c));
	}

	[Fact]
	public void ColonyOnlyLevelHoldsColoniesAndNothingWithNoneAsked()
	{
		var level = new Generator().Generate(10, 10, 0, 4);
		Assert.All(level.cells.Select(Read).Where(c => c != null), c => Assert.Equal("Colony", Assert.IsType<ColonyPlaceData>(c).type));
		Assert.All(new Generator().Generate(10, 10, 0, 0).cells, c => Assert.Equal("", c.content));
		// A complexity past the middle of a row puts the colonies in its last column.
		Assert.Equal(2, new Generator().Generate(10, 4, 3, 2).cells.Count(c => c.content != ""));
	}
}
