namespace MainPlayerData.FightModes
{
    [System.Serializable]
    public class ItemFightInfo
    {
        public int personalItemId;

        /// <summary> Изначальный износ предмета на момент захода </summary>
        public float wear;

        /// <summary> Опыт заработанный этим предметом </summary>
        public int exp;

        /// <summary>
        /// wear and exp start at zero. Only the item id is set here.
        /// </summary>
        public ItemFightInfo(int personalItemId)
        {
            this.personalItemId = personalItemId;
        }
    }
}
