/*
 * Bundles item chances and chance categories as two collections. The default constructor starts
 * both empty. The other constructor keeps the given collections by reference, so later changes to
 * them show here, and a null argument stays null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Common.Data.Items
{
    [Serializable]
    public class ItemsBonusInfo
    {
        private ICollection<ItemChance> itemsChance = new Collection<ItemChance>();
        public ICollection<ItemChance> ItemsChance
        {
            get { return itemsChance; }
        }

        private ICollection<ItemChanceCategory> itemChanceCategories = new Collection<ItemChanceCategory>();
        public ICollection<ItemChanceCategory> ItemChanceCategories
        {
            get { return itemChanceCategories; }
        }

        public ItemsBonusInfo()
        {
        }

        public ItemsBonusInfo(ICollection<ItemChanceCategory> itemChanceCategories, ICollection<ItemChance> itemsChance)
        {
            this.itemChanceCategories = itemChanceCategories;
            this.itemsChance = itemsChance;
        }
    }
}
