/*
 * Shop slot; ShopRender places a product under the slot whose numberPlace equals its Place.
 */
using UnityEngine;

namespace Battleships.Shops
{
    using UISystem;

    public class PlaceSettings: MonoBehaviour
    {
        public string numberPlace;
        public TextExtended price;
    }
}
