/*
 * Inspector references for one ship page: its kind, flying part icon, lock overlay and experience
 * label.
 */
using UISystem;
using UnityEngine;

namespace Battleships.UpgraderShips
{
    public class ShipPageRenderSettings : MonoBehaviour
    {
        public string kindShip;
        public RectTransform flyPart;
        public RectTransform lockImage;
        public TextExtended amountExp;
    }
}
