/*
 * Flattened level result: grid dimensions plus one CellData entry per cell.
 */
using System.Collections.Generic;

namespace SteamBattleLevelGenerator
{
    public class LevelData
    {
        [StorageSystem.Preserve]
        public List<CellData> cells;
        public int sizeX;
        public int sizeZ;
    }
}
