// The game's level settings: where the generated level's grid starts in the world and the size of its cells.
using UnityEngine;

namespace Battleships.Levels
{
	public class LevelSettings : MonoBehaviour
	{
		public Vector3 startWorldGrid;
		public float sizeCell = 1f;
	}
}
