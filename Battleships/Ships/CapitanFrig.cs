/*
 * Captain variant that keeps the base side-scanning engine control but drops the base class's
 * colony-wall watch.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;
using Battleships;
using Battleships.Modes;
using Battleships.Cannons;
using Gamemaker.Misc;
using UnityEngine.EventSystems;

namespace Battleships.Ships
{
	public class CapitanFrig:CapitanShun
	{
		public CapitanFrig(GameObject model, CapitanShunData data, System.Action onStartEngine, System.Action onStopEngine): base (model, data, onStartEngine, onStopEngine)
		{
			
		}

		/// <summary>
		/// Ends at once, so viewbeach stays false and only the side scan decides when the engine
		/// stops.
		/// </summary>
		public override IEnumerator ViewEnemyBeach ()
		{
			yield break;
		}
	}
}
