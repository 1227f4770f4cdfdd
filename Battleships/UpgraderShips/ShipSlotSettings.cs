/*
 * Per-slot inspector data: lookup tag, rank label and the size range scaled by rank.
 */
using UnityEngine;

namespace Battleships.UpgraderShips
{
    using UISystem;

    public class ShipSlotSettings : MonoBehaviour
    {
        public string tag;
        public TextExtended rank;
        public float sizeMin = 40, sizeMax = 80;
    }
}
