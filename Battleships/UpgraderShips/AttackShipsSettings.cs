/*
 * Holds three image slots for an attack ships panel, set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.UpgraderShips
{
    public class AttackShipsSettings : MonoBehaviour
    {
        public Image slot1;
        public Image slot2;
        public Image slot3;
    }
}
