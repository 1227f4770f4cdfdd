/*
 * Wraps an item list that starts empty; the array constructor appends the given items to that
 * list.
 */
using System.Collections.Generic;
using Common.Data.Items;

namespace Common.Data.Shops
{
    [System.Serializable]
    public class ShopInfo
    {
        public List<ItemInfo> lists = new List<ItemInfo>();

        public ShopInfo()
        {
        }

        public ShopInfo(ItemInfo[] lists)
        {
            this.lists.AddRange(lists);
        }
    }
}
