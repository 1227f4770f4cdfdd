/*
 * Jagged rectangular grid: the outer array spans sizeX, each inner array sizeZ, and every cell
 * starts with null content for the generator to fill.
 */
namespace SteamBattleLevelGenerator
{
    internal class Cell
    {
        [StorageSystem.Preserve]
        public object content;


    }

    internal class Grid
    {
        public Cell[][] cells;
        
        public Grid(int sizeX, int sizeZ)
        {
            cells = new Cell[sizeX][];
            for (int i = 0; i < sizeX; i++)
            {
                cells[i] = new Cell[sizeZ];
                for (int j = 0; j < sizeZ; j++)
                {
                    cells[i][j] = new Cell();
                }
            }
        }
    }
}
