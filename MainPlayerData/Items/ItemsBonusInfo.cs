/*
 * Serializable container of item chances and chance categories, exposed through getter-only
 * properties whose collections callers can still add to.
 */
namespace MainPlayerData.Items
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    [Serializable]
    public class ItemsBonusInfo
    {
        public ICollection<ItemChance> ItemsChance
        {
            get { return itemsChance; }
        }

        public ICollection<ItemChanceCategory> ItemChanceCategories
        {
            get { return itemChanceCategories; }
        }

        private ICollection<ItemChance> itemsChance = new Collection<ItemChance>();
        private ICollection<ItemChanceCategory> itemChanceCategories = new Collection<ItemChanceCategory>();

        public ItemsBonusInfo()
        {
        }

        /// <summary>
        /// Stores the given collections themselves, so later changes by the caller show through the
        /// properties; the default constructor starts with empty Collection instances.
        /// </summary>
        public ItemsBonusInfo(ICollection<ItemChanceCategory> itemChanceCategories, ICollection<ItemChance> itemsChance)
        {
            this.itemChanceCategories = itemChanceCategories;
            this.itemsChance = itemsChance;
        }
    }
}
