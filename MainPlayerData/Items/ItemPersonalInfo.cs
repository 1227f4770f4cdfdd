/*
 * Describes one owned item instance: its base and personal IDs, wear, rank, experience, expiry and
 * the shared ItemInfo. It also keeps a list of sub-item slots that hold personal item IDs, and new
 * slots start at 0. That list can be rebuilt from comma-separated text, resized through
 * AvailableSubItemsCount, or read and written one slot at a time.
 */
namespace MainPlayerData.Items
{
    using System;
    using System.Linq;
    using System.Collections.Generic;

    /// <summary> Описывает личный предмет пользователя </summary>
    public class ItemPersonalInfo
    {
        public int IteminfoBaseID { get; set; }
        public int ItemPersonalInfoID { get; set; }
        public float UsingTime { get; set; }
        public DateTime ExpireDate { get; set; }
        public float Wear { get; set; }
        public int Rank { get; set; }
        public int Experience { get; set; }
        public int NextRankExperience { get; set; }
        public int RepairCostPoint { get; set; }

        public ItemInfo ItemInfo { get; set; }
        /// <summary>
        /// Kept apart from the subItems ID list; nothing in this class keeps the two in step.
        /// </summary>
        public ItemPersonalInfo[] subPersonalItems = new ItemPersonalInfo[0];

        public int[] SubItems
        {
            // Returns a copy, so changing the returned array leaves the slots untouched.
            get { return subItems.ToArray(); }
        }

        public string SubItemsString
        {
            // Slots 5, 0 and 7 give "5,0,7"; an empty list gives an empty string.
            get { return String.Join(",", subItems.Select(i => i.ToString()).ToArray()); }
            set
            {
                subItems.Clear();
                if (String.IsNullOrEmpty(value))
                { return; }

                // Empty entries are skipped, so "5,,7" yields two slots; a non-numeric entry makes
                // Convert.ToInt32 throw.
                subItems.AddRange(value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => Convert.ToInt32(s)));
            }
        }

        public int AvailableSubItemsCount
        {
            get { return subItems.Count; }
            set
            {
                // A negative count is treated as zero, which clears every slot.
                if (value < 0)
                { value = 0; }

                // Growing from 2 to 4 appends two slots set to 0; shrinking from 4 to 1 drops the
                // last three and keeps slot 0.
                int oldValue = subItems.Count;
                if (value > oldValue)
                { subItems.AddRange(Enumerable.Repeat(0, value - oldValue)); }
                else if (value < oldValue)
                { subItems.RemoveRange(value, oldValue - value); }
            }
        }

        private List<int> subItems = new List<int>();

        /// <summary> Конструктор по умолчанию </summary>
        public ItemPersonalInfo()
        {
        }

        /// <summary> Конструктор с идентификаторами </summary>
        /// <param name="iteminfoBaseId">Идентификатор базового предмета</param>
        /// <param name="itemPersonalInfoId">Идентификатор переносимого предмета</param>
        public ItemPersonalInfo(int iteminfoBaseId, int itemPersonalInfoId)
        {
            IteminfoBaseID = iteminfoBaseId;
            ItemPersonalInfoID = itemPersonalInfoId;
        }

        /// <summary> Конструктор с данными </summary>
        /// <param name="itemInfo">Базовый предмет</param>
        /// <param name="itemPersonalInfoId">Идентификатор переносимого предмета</param>
        public ItemPersonalInfo(ItemInfo itemInfo, int itemPersonalInfoId)
        {
            IteminfoBaseID = itemInfo.ItemInfoBaseID;
            ItemPersonalInfoID = itemPersonalInfoId;
            ItemInfo = itemInfo;
        }

        public int GetSubItem(int slot)
        {
            // A slot outside the list reads as 0, the same value new slots are filled with.
            if (slot >= 0 && slot < subItems.Count)
            { return subItems[slot]; }
            
            return 0;
        }

        public void SetSubItem(int slot, int personalItemId)
        {
            // Writes outside the current count are ignored, so the list must first be grown with
            // AvailableSubItemsCount.
            if (slot >= 0 && slot < subItems.Count)
            { subItems[slot] = personalItemId; }
        }
    }
}
