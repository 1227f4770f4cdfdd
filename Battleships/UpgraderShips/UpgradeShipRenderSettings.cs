/*
 * Serialized fields a Unity scene fills in: dock and page roots, page width defaulting to 1096,
 * paging buttons, shop button, ship objects and a no-money overlay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.UpgraderShips
{
    public class UpgradeShipRenderSettings : MonoBehaviour
    {
        public GameObject rootPartDock;
        public RectTransform rootPages;
        public float widthPage = 1096;
        public Button left;
        public Button right;
        public GameObject shopButton;
        public List<GameObject> listShips = new List<GameObject>();

        public GameObject noMoneyOverlayScreen;
    }
}
