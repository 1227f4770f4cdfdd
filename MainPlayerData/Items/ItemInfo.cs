namespace MainPlayerData.Items
{
    /// <summary> Информация об переносимом предмете </summary>
    public class ItemInfo : ItemInfoBase
    {
        /// <summary> Конструктор по умолчанию </summary>
        public ItemInfo()
            : base(0)
        {
        }
        
        /// <summary> Конструктор предмета по его идентификатору </summary>
        /// <param name="itemInfoBaseId">Идентификатор предмета</param>
        public ItemInfo(int itemInfoBaseId)
            : base(itemInfoBaseId)
        {
        }

        /// <summary> Создает копию этого объекта </summary>
        /// <returns>Копия объекта</returns>
        public ItemInfo Clone()
        {
            // Shallow copy. Every member is a value type or an immutable string, so changing the
            // copy leaves the source unchanged.
            return this.MemberwiseClone() as ItemInfo;
        }
    }
}
