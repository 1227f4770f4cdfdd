/*
 * Serializable entry that links a name key to an isometric sprite and one top-view sprite per
 * side.
 */
using System;
using UnityEngine;

namespace Battleships.Baza
{
	[Serializable]
	public class BuildingSpriteSetting
	{
		public string nameKey;
		
		public Sprite spriteIso;
		public Sprite spriteTopSide1;
		public Sprite spriteTopSide2;
	}
}
