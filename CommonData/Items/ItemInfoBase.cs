/*
 * Abstract base for item catalog records. It holds an id fixed at construction, display text and
 * image link, point and gold prices to buy, rent and repair, quantity, a slot byte, rank
 * requirements, experience progression settings, lifetime, a professions value and the maximum
 * number of sub-items. Image, BaseItem and Exchangeable wrap the plain fields, and Exchangeable
 * exposes its bool as a byte.
 */
using System;
using UnityEngine;
using Common.Data.Characters;

namespace Common.Data.Items
{
    [Serializable]
    public abstract class ItemInfoBase
    {
        /// <summary>
        /// Readonly, so only the constructor chain sets it, through ItemInfo's base call.
        /// </summary>
        public readonly int idItem;
        public string idToRTS = "";
        public string extend = "";

        public string nameItem = "";
        public string urlImage = "";

        public string description; // RU
        public string descriptionTech; // RU

        public int costPoint;
        public int costGold;

        public int costRentPoint;
        public int costRentGold;

        public int costRepairPoint;

        public int quantity = 1;

        public byte slotType;

        public bool isBaseItem;

        [Obsolete("Use requireRank instead")]
        public byte playerLevel;

        public byte requireRank;

        public bool isExchangeable;

        public byte useStatus = 1;

        public int baseRankExperience = 300;
        public float rankExperienceProgression = 1.5F;

        public int lifeTime;

        public int professions;
        
        public byte maxSubItems;

        // --------------------------------------------------

        public string Image
        {
            get { return urlImage; }
            set { urlImage = value; }
        }

        public bool BaseItem
        {
            get { return isBaseItem; }
            set { isBaseItem = value; }
        }

        public byte Exchangeable
        {
            // Convert.ToByte gives 1 for true and 0 for false. The setter treats any nonzero byte
            // as true, so writing 2 reads back as 1.
            get { return Convert.ToByte(isExchangeable); }
            set { isExchangeable = Convert.ToBoolean(value); }
        }

        // --------------------------------------------------

        protected ItemInfoBase(int idItem)
        {
            this.idItem = idItem;
        }
    }
}
