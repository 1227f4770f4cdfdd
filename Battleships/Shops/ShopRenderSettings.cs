/*
 * Inspector data read by ShopRender: item templates matched by id to Product.IDview, place slots,
 * the processing overlay prefab, the close button and the next-deals label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Battleships.Shops
{
    using UISystem;

    public class ItemRenderSettings : MonoBehaviour
    {
        public string id;
        public TextExtended amount;
        public Button buttonItem;
    }

    public class ShopRenderSettings : MonoBehaviour
    {
        public GameObject processingPrefab;
        public List<PlaceSettings> places;
        public List<ItemRenderSettings> items;
        public Button close1;
        public TextExtended textNextDeals;
    }
}
