/*
 * Holds a level's world grid starting point and its cell size, one by default.
 */
using UnityEngine;

namespace Battleships.Levels
{
	public class LevelSettings : MonoBehaviour
	{
		public Vector3 startWorldGrid;
		public float sizeCell = 1f;
	}
}
