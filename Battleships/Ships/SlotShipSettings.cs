/*
 * Inspector references for one build slot prefab: price and count text, shortfall marker and
 * progress fill, three icons, drag hint, button, marker prefab and tutorial object.
 */
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.Ships
{
    public class SlotShipSettings : MonoBehaviour 
    {
        public TextExtended price;
        public TextExtended count;

        public GameObject noMany;

        public Image resourcesProgress;
        public Image icon;
        public Image icon2;
        public Image icon3;
        public Image selectAndDrag;
        
        public Button button;

        public GameObject shipMarker;

        public GameObject tutorialBuildingShip;
    }
}
