/*
 * Holds only serializable settings: a speed-reduction multiplier, a look distance, a Z size and
 * the layers to ignore.
 */
using System;
using UnityEngine;
using Battleships;
using Battleships.Modes;
using Battleships.Cannons;

namespace Battleships.Ships
{
    public class CapitanLinkor
    {
        [Serializable]
		public class CapitanLinkorData
        {
            public float multReduceSpeed;
			public float distanceLook;
			public float sizeZShip;

            public LayerMask ignoreLayer;
		}
    }
}
