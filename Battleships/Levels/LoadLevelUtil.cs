/*
 * Builds a scene rig from generated level data. Util.LoadRigLevel decodes each non-empty cell's
 * packed content. It spawns a ColonyPlaceComponent object for colony and base-colony content, or a
 * PlaceComponent object for tower and mine content, laid out on a grid from a start corner.
 * TestGenerateLevels runs the generator at Start with its inspector values and loads the result.
 * PlaceComponent draws a unit wire cube gizmo at each spawned place.
 */
using System;
using System.Collections.Generic;
using Battleships.DB;
using Battleships.Modes;
using SteamBattleLevelGenerator;
using StorageSystem;
using UnityEngine;

namespace Battleships.Levels
{
	public class Util
	{
		public static void LoadRigLevel(LevelData levelData, Vector3 start, Single sizeCell)
		{
			foreach (CellData cell in levelData.cells) {
				if (string.IsNullOrEmpty(cell.content)) {
					continue;
				}
				ContentData contentData = null;

				// The content string is turned into bytes, unpacked as ContentData and cast with
				// as. Any other subtype yields null rather than an exception.
				ColonyPlaceData placeColonyData = Packer.Unpack<ContentData>(Packer.StringToByte(cell.content)) as ColonyPlaceData;
				if (placeColonyData != null && placeColonyData.type == "Colony") {
					contentData = placeColonyData;
					ColonyPlaceComponent colonyPlace = new GameObject("ColonyPlace", typeof(ColonyPlaceComponent)).GetComponent<ColonyPlaceComponent>();
					colonyPlace.baseType = (Side)placeColonyData.baseType;
					colonyPlace.side = (Side)placeColonyData.side;
					colonyPlace.level = placeColonyData.level;
					colonyPlace.kind = placeColonyData.type;

					// A cell (x, z) lands at start plus ((x+1)·size, 0, −(z+1)·size). For example,
					// start (0,0,0), size 2 and cell (1,3) give (4,0,−8).
					var pos = new Vector3(start.x + sizeCell * (cell.x + 1), 0, start.z - sizeCell * (cell.z + 1));
					colonyPlace.GetComponent<Transform>().position = pos;
				}
				if (placeColonyData != null && placeColonyData.type == "BaseColony") {
					contentData = placeColonyData;
					ColonyPlaceComponent colonyPlace = new GameObject("ColonyPlace", typeof(ColonyPlaceComponent)).GetComponent<ColonyPlaceComponent>();
					colonyPlace.baseType = (Side)placeColonyData.baseType;
					colonyPlace.side = (Side)placeColonyData.side;
					colonyPlace.level = placeColonyData.level;
					colonyPlace.kind = placeColonyData.type;

					var pos = new Vector3(start.x + sizeCell * (cell.x + 1), 0, start.z - sizeCell * (cell.z + 1));
					colonyPlace.GetComponent<Transform>().position = pos;
				}

				// Tower and mine checks run only when no colony type matched. Each check decodes
				// the cell content again.
				if (contentData == null) {
					LevelPlaceData levelPlaceData = Packer.Unpack<ContentData>(Packer.StringToByte(cell.content)) as LevelPlaceData;
					if (levelPlaceData != null && levelPlaceData.type == "Tower") {
						contentData = levelPlaceData;
						var towerPlace = new GameObject("TowerPlace", typeof(PlaceComponent)).GetComponent<PlaceComponent>();
						towerPlace.baseSide = (Side)levelPlaceData.baseType;
						towerPlace.side = (Side)levelPlaceData.side;
						towerPlace.rank = levelPlaceData.rank;
						towerPlace.typePlace = levelPlaceData.type;

						var pos = new Vector3(start.x + sizeCell * (cell.x + 1), 0, start.z - sizeCell * (cell.z + 1));
						towerPlace.GetComponent<Transform>().position = pos;
					}
				}

				if (contentData == null) {
					LevelPlaceData levelPlaceData = Packer.Unpack<ContentData>(Packer.StringToByte(cell.content)) as LevelPlaceData;
					if (levelPlaceData != null && levelPlaceData.type == "Mine") {
						contentData = levelPlaceData;
						var minePlace = new GameObject("MinePlace", typeof(PlaceComponent)).GetComponent<PlaceComponent>();
						minePlace.baseSide = (Side)levelPlaceData.baseType;
						minePlace.side = (Side)levelPlaceData.side;
						minePlace.rank = levelPlaceData.rank;
						minePlace.typePlace = levelPlaceData.type;

						var pos = new Vector3(start.x + sizeCell * (cell.x + 1), 0, start.z - sizeCell * (cell.z + 1));
						minePlace.GetComponent<Transform>().position = pos;
					}
				}
			}
		}
	}

	class PlaceComponent : MonoBehaviour
	{
		/// <summary>
		/// Rank defaults to 1 and baseSide to None; LoadRigLevel overwrites both from the cell
		/// data.
		/// </summary>
		public byte rank = 1;
		public Side side;
		public Side baseSide = Side.None;
		public string typePlace;

		void OnDrawGizmos()
		{
			Gizmos.DrawWireCube(transform.position, Vector3.one);
		}
	}

	public class TestGenerateLevels : MonoBehaviour
	{
		public Vector3 start;
		public Single stepCell;
		public int Column = 5;
		public int Row = 9;

		public int colony = 1;
		public int complexy = 0;

		private LevelData levelData;

		public void Start()
		{
			Generator generator = new Generator();
			// Generates a level from the inspector values, then spawns its places from start with
			// stepCell spacing.
			levelData = generator.Generate(Column, Row, complexy, colony, true);

			Util.LoadRigLevel(levelData, start, stepCell);
		}

		/// <summary>
		/// Returns x·z empty cells in row-major order, with z as the outer loop. For x=2 and z=2
		/// the order is (0,0), (1,0), (0,1), (1,1). A zero or negative size gives an empty array.
		/// </summary>
		public CellData[] GenerateGrid(int x, int z)
		{
			List<CellData> cells = new List<CellData>();

			for (int i = 0; i < z; i++) {
				for (int j = 0; j < x; j++) {
					CellData cell = new CellData();
					cell.x = j;
					cell.z = i;
					cells.Add(cell);
				}
			}

			return cells.ToArray();
		}
	}
}
