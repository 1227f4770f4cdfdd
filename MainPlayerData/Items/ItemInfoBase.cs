namespace MainPlayerData.Items
{
    using System;

    /// <summary> Базовая информация о предмете </summary>
    public abstract class ItemInfoBase
    {
        /// <summary>
        /// Id 0 comes from the default ItemInfo constructor.
        /// </summary>
        public int ItemInfoBaseID { get; set; }
        public string IDToRTS { get; set; }
        public string Extend { get; set; }
        public string NameItem { get; set; }
        public string Description { get; set; }
        public string DescriptionTech { get; set; }
        public string UrlImage { get; set; }
        public int CostPoint { get; set; }
        public int CostGold { get; set; }
        public int CostRentPoint { get; set; }
        public int CostRentGold { get; set; }
        public int CostRepairPoint { get; set; }
        public int Quantity { get; set; }
        public byte SlotType { get; set; }
        public byte UseStatus { get; set; }
        public bool IsBaseItem { get; set; }
        public byte RequireRank { get; set; }
        public bool IsExchangeable { get; set; }
        public int LifeTime { get; set; }
        public int Professions { get; set; }

        /// <summary> Количество слотов для размещения подпредметов </summary>
        public byte MaxSubItems { get; set; }

        /// <summary> Базовая цена за повышение ранга </summary>
        public int BaseRankExperience { get; set; }

        /// <summary> Коэффициент роста опыта для повышения ранга </summary>
        public float RankExperienceProgression { get; set; }

        /// <summary> Псевдоним для <see cref="UrlImage"/> </summary>
        public string Image
        {
            get { return UrlImage; }
            set { UrlImage = value; }
        }

        /// <summary> Псевдоним для <see cref="IsBaseItem"/> </summary>
        public bool BaseItem
        {
            get { return IsBaseItem; }
            set { IsBaseItem = value; }
        }

        /// <summary> Псевдоним для <see cref="IsExchangeable"/> </summary>
        public byte Exchangeable
        {
            get { return Convert.ToByte(IsExchangeable); }
            set { IsExchangeable = Convert.ToBoolean(value); }
        }

        /// <summary>
        /// A new item gets quantity 1, use status 1, a rank price of 300 and a rank growth factor
        /// of 1.5. Derived classes may change these afterwards.
        /// </summary>
        protected ItemInfoBase(int itemInfoBaseId)
        {
            this.Quantity = 1;
            this.BaseRankExperience = 300;
            this.UseStatus = 1;
            this.RankExperienceProgression = 1.5f;
            this.ItemInfoBaseID = itemInfoBaseId;
        }
    }
}
