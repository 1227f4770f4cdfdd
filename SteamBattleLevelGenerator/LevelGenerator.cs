/*
 * Generates a level by scattering colonies, towers and mines over a Grid, then flattening it into
 * LevelData with each cell's content packed into a string. Generate builds a list of
 * BookWorldObject entries whose callbacks write ContentData subclasses into cells. FillLevel uses
 * up their counts, asking CanPutContent whether a cell and its neighbours are empty, and falls
 * back to FindCellForColony when a random pick is blocked. Objects are mostly placed in pairs
 * mirrored across the middle of the grid's inner axis, with one last object set at the middle plus
 * the complexity value. Optional base colonies are then written over entries in the first and last
 * inner rows of the flattened list.
 */
using StorageSystem;
using System;
using System.Collections.Generic;
using System.Linq;


namespace SteamBattleLevelGenerator
{
    /// <summary>
    /// Protobuf contract covering all fields; the ProtoInclude tags 2 and 3 let packed ContentData
    /// record which of the two subclasses it is.
    /// </summary>
    [ProtoBuf.ProtoContract(ImplicitFields = ProtoBuf.ImplicitFields.AllFields)]
    [ProtoBuf.ProtoInclude(2, typeof(ColonyPlaceData))]
    [ProtoBuf.ProtoInclude(3, typeof(LevelPlaceData))]
    public class ContentData
    {
        /// <summary>
        /// Kind label such as Colony, Tower, Mine or BaseColony, set by the generator; Tower and
        /// Mine share LevelPlaceData and differ only here.
        /// </summary>
        [Preserve]
        public string type;

    }

    /// <summary>
    /// Content for colony cells; the generator sets side 2 for scattered colonies and sides 1 and 2
    /// for the two base colonies.
    /// </summary>
    [ProtoBuf.ProtoContract(ImplicitFields = ProtoBuf.ImplicitFields.AllFields)]
    public class ColonyPlaceData : ContentData
    {
        [Preserve]
        public byte side = 0;
        [Preserve]
        public byte baseType = 0;
        [Preserve]
        public byte level = 1;
    }

    /// <summary>
    /// Content for tower and mine cells, carrying a rank in place of a colony level.
    /// </summary>
    [ProtoBuf.ProtoContract(ImplicitFields = ProtoBuf.ImplicitFields.AllFields)]
    public class LevelPlaceData : ContentData
    {
        [Preserve]
        public byte side = 0;
        [Preserve]
        public byte baseType = 0;
        [Preserve]
        public byte rank = 1;
    }

    /// <summary>
    /// One flattened cell: x is the grid's outer index, z its inner index, and content is the
    /// packed object or an empty string.
    /// </summary>
    public class CellData
    {
        [Preserve]
        public int x;
        [Preserve]
        public int z;
        [Preserve]
        public string content;
    }
    /// <summary>
    /// Has no fields; every method works only on the Grid and list passed in.
    /// </summary>
    public class Generator
    {
        
        
        /// <summary>
        /// column becomes the outer array length and row the inner length, so later code indexes
        /// cells[column][row].
        /// </summary>
        internal Grid CreateLevel(int column, int row)
        {
            return new Grid(column,row);
        }

        /// <summary>
        /// One kind of object to place: FillLevel decrements count in place as objects are placed,
        /// so an instance ends holding the number left unplaced, and the callback writes the object
        /// into the chosen cell.
        /// </summary>
        internal class BookWorldObject
        {
            public int count;
            public Action<Cell> onAddObjectToCellOfGrid;
        }
        /// <summary>
        /// Always takes the first list entry whose count is still positive, so list order decides
        /// which kind is used up first. Objects that find no free cell are skipped, so fewer than
        /// the total can end up placed.
        /// </summary>
        internal Grid FillLevel(Grid grid, int complexity, BookWorldObject[] listObjects)
        {
            int column = grid.cells.Length;
            // Total to place; zero skips both placement phases.
            int sumListObjectsCount = listObjects.Select(x => x.count).Sum();
            
            int xColumn, zRow;

            System.Random ran;
            // The pair loop runs only for two or more objects; a single object goes through the
            // final step alone.
            if (sumListObjectsCount > 1)
            {
                // Seeded from the current millisecond, so there are at most 1000 distinct
                // sequences.
                ran = new System.Random(DateTime.Now.Millisecond);
                // Each pass handles up to two objects. Example: a total of 5 gives passes i=0 and
                // i=2, each placing a pair (4 objects), and the final step places the fifth.
                for (int i = 0; i < sumListObjectsCount - 1;i+=2)
                {
                    // Inner index picked from 2 up to but not including half the inner length,
                    // keeping the first object in the first half; Random.Next throws when that
                    // half is below 2, so this needs an inner length of at least 4.
                    xColumn = ran.Next(2,(int)Math.Floor((float)(grid.cells[0].Length/2)));
                    zRow = ran.Next(grid.cells.Length);
                    // Inner length, used to mirror the index across the inner axis.
                    int lastRow = grid.cells[zRow].Length;

                    // zRow is passed as CanPutContent's outer index and xColumn as its inner
                    // index.
                    if (CanPutContent(grid, zRow, xColumn))
                    {
                        foreach (var item in listObjects)
                        {
                            if(item.count > 0)
                            {
                                item.count--;
                                item.onAddObjectToCellOfGrid.Invoke(grid.cells[zRow][xColumn]);
                                break;
                            }
                        }

                        // The mirrored second object is skipped on the last pass when only one
                        // object remains, unless complexity is 0. Example: a total of 4 gives i=2
                        // with 4 < 4 false, leaving the fourth object for the final step.
                        if (i + 2 < sumListObjectsCount || complexity == 0)
                        {
                            foreach (var item in listObjects)
                            {
                                if (item.count > 0)
                                {
                                    item.count--;
                                    // Mirror across the inner axis: with inner length 10 and
                                    // xColumn 3 this is index 6. This cell is written without a
                                    // CanPutContent check.
                                    item.onAddObjectToCellOfGrid.Invoke(grid.cells[zRow][lastRow-1-xColumn]);
                                    break;
                                }
                            }
                        }

                    }
                    else
                    {
                        // Fallback scans the same inner index across all outer indices for the
                        // first free cell.
                        int cellIndex = FindCellForColony(grid, xColumn);
                        if (cellIndex != -1)
                        {
                            // Decodes FindCellInRow's index, which is inner * outerLength + outer.
                            // Example: 5 outer cells, inner 2 and outer 3 give 13, so row1 = 2 and
                            // zRow1 = 3.
                            int row1 = (int)Math.Floor((float)cellIndex / (float)column);
                            int zRow1 = cellIndex - row1 * column;
                            foreach (var item in listObjects)
                            {
                                if (item.count > 0)
                                {
                                    item.count--;
                                    item.onAddObjectToCellOfGrid.Invoke(grid.cells[zRow1][row1]);
                                    break;
                                }
                            }

                            if (i + 2 < sumListObjectsCount || complexity == 0)
                            {
                                foreach (var item in listObjects)
                                {
                                    if (item.count > 0)
                                    {
                                        item.count--;
                                        item.onAddObjectToCellOfGrid.Invoke(grid.cells[zRow1][lastRow-1-row1]);
                                        break;
                                    }
                                }
                            }

                        }
                    }
                }
            }

            // Places one object whenever the total is nonzero, taking from whichever entry still
            // has count left.
            if (sumListObjectsCount != 0)
            {
                // This column is half the row length plus complexity. A complexity large enough to
                // push it past the last column is held at the last column.
                int xColumn1 = Math.Min((int)Math.Floor((float)(grid.cells[0].Length / 2)) + complexity, grid.cells[0].Length - 1);

                // Reseeded from the current second, so only 60 seeds are possible here.
                ran = new System.Random(DateTime.Now.Second);
                int zRow1 = ran.Next(grid.cells.Length);
                

                if (CanPutContent(grid, zRow1, xColumn1))
                {
                    foreach (var item in listObjects)
                    {
                        if (item.count > 0)
                        {
                            item.count--;
                            item.onAddObjectToCellOfGrid.Invoke(grid.cells[zRow1][xColumn1]);
                            break;
                        }
                    }
                }
                else
                {
                    // Same fallback as in the pair loop, with no mirrored partner.
                    int cellIndex = FindCellForColony(grid, xColumn1);
                    if (cellIndex != -1)
                    {
                        int row1 = (int)Math.Floor((float)cellIndex / (float)column);
                        int zRow2 = cellIndex - row1 * column;
                        foreach (var item in listObjects)
                        {
                            if (item.count > 0)
                            {
                                item.count--;
                                item.onAddObjectToCellOfGrid.Invoke(grid.cells[zRow2][row1]);
                                break;
                            }
                        }
                    }
                }
            }

            return grid;
        }

        /// <summary>
        /// Every scattered colony gets side 2, base type 0 and level 1.
        /// </summary>
        internal void AddColonyToCell(Cell cell)
        {
            cell.content = new ColonyPlaceData() { baseType = 0, side = 2, level = 1, type = "Colony" };
        }

        /// <summary>
        /// Towers and mines both use LevelPlaceData with side 2 and rank 1; only type differs.
        /// </summary>
        internal void AddTowerToCell(Cell cell)
        {
            cell.content = new LevelPlaceData() { baseType = 0, side = 2, rank = 1, type = "Tower" };
        }

        internal void AddMineToCell(Cell cell)
        {
            cell.content = new LevelPlaceData() { baseType = 0, side = 2, rank = 1, type = "Mine" };
        }
        /// <summary>
        /// Returns FindCellInRow's result unchanged, including -1 when nothing is free.
        /// </summary>
        internal int FindCellForColony(Grid grid, int row)
        {
            int cellInRow = FindCellInRow(grid, row);
            if(cellInRow != -1)
            {
                return cellInRow;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// row is an inner-axis index here; scans outer indices from 0 upward and returns the first
        /// free one encoded as row * outerLength + outer, or -1.
        /// </summary>
        internal int FindCellInRow(Grid grid, int row)
        {
            for (int i =0; i < grid.cells.Length ; i++)
            {
                if(CanPutContent(grid, i, row))
                {
                    return row * grid.cells.Length + i;
                }
            }
            return -1;
        }

        /// <summary>
        /// A cell accepts content only if it is empty and its two neighbours on the outer axis and
        /// four diagonal neighbours are empty; the two neighbours on the inner axis are not
        /// checked. column is the outer index and row the inner one, and neither is range-checked.
        /// </summary>
        internal bool CanPutContent(Grid grid, int column, int row)
        {
            // Inner length is read from the first column, relying on every column having the same
            // length, as Grid builds them.
            int sizeY = grid.cells[0].Length;
            int sizeX = grid.cells.Length;
            if (grid.cells[column][row].content != null)
            {
                return false;
            }

            // Edge flags keep neighbour lookups inside the grid; cells on a border skip the
            // lookups that would leave it.
            bool canUp = row > 0;
            bool canDown = row < sizeY - 1;
            bool canRight = column < sizeX - 1;
            bool canLeft = column > 0;

            if (canLeft && grid.cells[column - 1][row].content != null)
            {
                return false;
            }

            if (canRight && grid.cells[column + 1][row].content != null)
            {
                return false;
            }

            if (canUp && canRight && grid.cells[column + 1][row - 1].content != null)
            {
                return false;
            }

            if (canDown && canRight && grid.cells[column + 1][row + 1].content != null)
            {
                return false;
            }

            if (canDown && canLeft && grid.cells[column - 1][row + 1].content != null)
            {
                return false;
            }

            if (canUp && canLeft && grid.cells[column - 1][row - 1].content != null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Colony-only overload: places numberColony colonies, then flattens the grid.
        /// </summary>
        public LevelData Generate(int column, int row, int complexity, int numberColony, bool addBaseColony = false)
        {
            List<BookWorldObject> listObjects = new List<BookWorldObject>();
            listObjects.Add(new BookWorldObject { count = numberColony, onAddObjectToCellOfGrid = AddColonyToCell });
            
            Grid grid = FillLevel(CreateLevel(column,row), complexity, listObjects.ToArray());
            LevelData levelData = new LevelData();

            
            levelData.sizeX = column;
            levelData.sizeZ = row;
            List<CellData> cellDatas = new List<CellData>();
            // Inner index outside and outer inside, so entry index = z * column + x; the
            // base-colony indexes below depend on this order.
            for (int i = 0; i < grid.cells[0].Length; i++)
            {
                for (int j = 0; j < grid.cells.Length; j++)
                {
                    var pointCell = grid.cells[j][i];
                    // Empty cells, and any content other than ColonyPlaceData, flatten to an empty
                    // string.
                    string content = "";

                    if (pointCell.content is ColonyPlaceData)
                    {
                        content = Packer.PackString(pointCell.content as ColonyPlaceData);
                    }

                    cellDatas.Add(new CellData { content = content, x = j, z = i });
                }
            }
            levelData.cells = cellDatas;
            // Base colonies overwrite whatever those entries held. Example: column 7 and row 10
            // put side 2 at index 3 (x 3, z 0) and side 1 at index 66 (x 3, z 9).
            if (addBaseColony)
            {
                string colonyRedString = Packer.PackString(new ColonyPlaceData() { type = "BaseColony", side = 2, level = 1, baseType = 2 });
                string colonyBlueString = Packer.PackString(new ColonyPlaceData() { type = "BaseColony", side = 1, level = 1, baseType = 1 });

                levelData.cells[column / 2].content = colonyRedString;
                levelData.cells[(row-1) * column + (column / 2)].content = colonyBlueString;
            }

            return levelData;
        }

        /// <summary>
        /// Same flow as the colony-only overload, adding towers and mines.
        /// </summary>
        public LevelData Generate(int column, int row, int complexity, int numberColony,int numberTowers,int mine, bool addBaseColony = false)
        {
            List<BookWorldObject> listObjects = new List<BookWorldObject>();
            listObjects.Add(new BookWorldObject { count = numberColony, onAddObjectToCellOfGrid = AddColonyToCell });
            listObjects.Add(new BookWorldObject { count = numberTowers, onAddObjectToCellOfGrid = AddTowerToCell });
            Random ran = new Random();
            // Shuffles colonies and towers into a random order; because FillLevel always takes the
            // first entry with count left, this picks which kind is used first.
            listObjects = listObjects.OrderBy(x => ran.Next(0,100)).ToList();
            // Mines are appended after the shuffle, so they are placed only once colonies and
            // towers run out.
            listObjects.Add(new BookWorldObject { count = mine, onAddObjectToCellOfGrid = AddMineToCell });
            Grid grid = FillLevel(CreateLevel(column, row), complexity, listObjects.ToArray());
            LevelData levelData = new LevelData();


            levelData.sizeX = column;
            levelData.sizeZ = row;
            List<CellData> cellDatas = new List<CellData>();
            for (int i = 0; i < grid.cells[0].Length; i++)
            {
                for (int j = 0; j < grid.cells.Length; j++)
                {
                    var pointCell = grid.cells[j][i];
                    string content = "";

                    // Both content subclasses are packed here, so towers and mines appear in the
                    // output.
                    if (pointCell.content is ColonyPlaceData)
                    {
                        content = Packer.PackString(pointCell.content as ColonyPlaceData);
                    }else if(pointCell.content is LevelPlaceData)
                    {
                        content = Packer.PackString(pointCell.content as LevelPlaceData);
                    }

                    cellDatas.Add(new CellData { content = content, x = j, z = i });
                }
            }
            levelData.cells = cellDatas;
            if (addBaseColony)
            {
                string colonyRedString = Packer.PackString(new ColonyPlaceData() { type = "BaseColony", side = 2, level = 1, baseType = 2 });
                string colonyBlueString = Packer.PackString(new ColonyPlaceData() { type = "BaseColony", side = 1, level = 1, baseType = 1 });

                // Same base-colony placement and index layout as the colony-only overload.
                levelData.cells[column / 2].content = colonyRedString;
                levelData.cells[(row - 1) * column + (column / 2)].content = colonyBlueString;
            }

            return levelData;
        }
    }

    


    
}
