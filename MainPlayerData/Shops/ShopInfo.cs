/*
 * Wraps a growable list of item entries for a shop, which starts empty.
 */
using System.Collections.Generic;

namespace MainPlayerData.Shops
{
    public class ShopInfo
    {
        public List<MainPlayerData.Items.ItemInfo> lists = new List<MainPlayerData.Items.ItemInfo>();

        public ShopInfo() { }

        /// <summary>
        /// Copies the array's entries in order and keeps duplicates; a null array makes AddRange
        /// throw.
        /// </summary>
        public ShopInfo(MainPlayerData.Items.ItemInfo[] lists)
        {
            this.lists.AddRange(lists);
        }
    }
}
