/*
 * Holds a hit part together with the raycast hit information.
 */
using Gamemaker.Misc;
using UnityEngine;

namespace Battleships.Ships
{
	public class Resulthit
	{
		public PartObject hitPart = null;

		public RaycastHit hitInfo = new RaycastHit ();
	}
}
