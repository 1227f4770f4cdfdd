using UISystem;
using UnityEngine;

namespace Battleships.Players
{
    /// <summary>
    /// Holds inspector references to the people counter's text fields, progress bars and pointer
    /// anchors for each of two sides; it has no behaviour of its own.
    /// </summary>
    public class PeopleCounterRenderSettings : MonoBehaviour
    {
        public TextExtended currentAmountSide1;
        public TextExtended maxAmountSide1;
        public TextExtended currentAmountSide2;
        public TextExtended maxAmountSide2;
        public GameObject progressBarSide1;
        public GameObject progressBarSide2;
        public RectTransform pointHoowerPeopleSide1;
        public RectTransform pointHoowerPeopleSide2;
    }
}
