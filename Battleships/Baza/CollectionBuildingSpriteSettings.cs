using System.Collections.Generic;
using UnityEngine;

namespace Battleships.Baza
{
	/// <summary>
	/// Sits on a colony's buildings root: the sprites of every building kind, looked up by nameKey
	/// (lower case) when a building or its preview is placed.
	/// </summary>
	public class CollectionBuildingSpriteSettings : MonoBehaviour
	{
		public List<BuildingSpriteSetting> sprites = new List<BuildingSpriteSetting>();
	}
}
