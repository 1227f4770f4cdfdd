/*
 * Inspector-assigned references for the base-upgrade view: a root screen, the building slot and
 * base models, the four step screens, and the bottom menu with its ads and shop buttons.
 */
using UnityEngine;

namespace Battleships.Baza
{
    public class BazaUpgradeRenderSettings : MonoBehaviour
    {
        public GameObject rootScreen;
        
        public GameObject modeSlotBuilding;
        public GameObject modelBaza;

        public GameObject screenSelectPlace;
        public GameObject screenCannotBuild;
        public GameObject screenUpgradeInfo;
        public GameObject screenBuildComplete;

        public GameObject downmenu;
        public GameObject adsButton;
        public GameObject shopButton;
    }
}
