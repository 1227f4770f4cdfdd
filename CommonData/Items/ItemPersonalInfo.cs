/*
 * A player's owned copy of a catalog item: its catalog id, its personal id (-1 when unset),
 * expiry, usage time, wear, rank and experience. A private list of sub-item slots holds personal
 * item ids. SubItemsString saves it as comma-separated text, and AvailableSubItemsCount resizes
 * it. The NonSerialized fields hold derived numbers, the sub-item objects and the linked ItemInfo,
 * and they are not saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Common.Data.Items
{
    /// <summary>
    /// Данные о вещи из БД, в том числе и с сервера
    /// </summary>
    [System.Serializable]
    public class ItemPersonalInfo
    {
        public int idItem;
        public int personalItemId = -1;
        public DateTime expireDate;
        public float usingTime = -1;
        public float wear;
        public int rank;
        public int experience;

        [System.NonSerialized]
        public int nextRankExperience;
        [NonSerialized]
        public int repairCostPoint;

        public int[] SubItems
        {
            // ToArray returns a copy, so writing to the result leaves the slots unchanged.
            get { return subItems.ToArray(); }
        }

        public string SubItemsString
        {
            // For example, slots [5,0,12] give "5,0,12", and an empty list gives "".
            get { return string.Join(",", subItems.Select(i=>i.ToString()).ToArray()); }
            set
            {
                // The list is cleared first, so null or "" leaves zero slots.
                subItems.Clear();

                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                // RemoveEmptyEntries drops blanks, so "5,,12" gives two slots, [5,12]. A
                // non-numeric part makes Convert.ToInt32 throw after the list has already been
                // cleared.
                subItems.AddRange(value.Split(new[]{","},StringSplitOptions.RemoveEmptyEntries).Select(s=>Convert.ToInt32(s)));
                
            }
        }

        public int AvailableSubItemsCount
        {
            get
            {
                return subItems.Count;
            }

            set
            {
                // A negative count is clamped to 0, which removes every slot.
                if (value < 0)
                {
                    value = 0;
                }

                var count = subItems.Count;

                // This grows or shrinks from the end. For [5,12], setting 4 gives [5,12,0,0], and
                // setting 1 gives [5].
                if (value > count)
                {
                    subItems.AddRange(Enumerable.Repeat(0, value - count));
                }
                else if (value < count)
                {
                    subItems.RemoveRange(value, count - value);
                }
            }
        }

        private List<int> subItems = new List<int>();
        [System.NonSerialized]
        public ItemPersonalInfo[] subPersonalItems = new ItemPersonalInfo[0];

        [NonSerialized]
        public ItemInfo itemInfo;

        public ItemPersonalInfo()
        {
        }

        public ItemPersonalInfo(int idItem, int personalItemId)
        {
            this.idItem = idItem;
            this.personalItemId = personalItemId;
        }

        /// <summary>
        /// A null itemInfo throws here when idItem is read.
        /// </summary>
        public ItemPersonalInfo(ItemInfo itemInfo, int personalItemId)
        {
            this.idItem = itemInfo.idItem;
            this.personalItemId = personalItemId;
            this.itemInfo = itemInfo;
        }

        public int GetSubItem(int slot)
        {
            // An out-of-range slot returns 0 instead of throwing.
            if (slot>=0 && slot<subItems.Count)
            {
                return subItems[slot];
            }

            return 0;
        }

        public void SetSubItem(int slot, int personalItemId)
        {
            // An out-of-range write is ignored, so add slots first through AvailableSubItemsCount.
            if (slot >= 0 && slot < subItems.Count)
            {
                subItems[slot] = personalItemId;
            }
        }
    }
}
