using Common.Data.Characters;
using MainPlayerData.Characters;

namespace Common.Data.Items
{
    /// <summary>
    /// Данные о вещи из БД, в том числе и с сервера
    /// </summary>
    [System.Serializable]
    public class ItemInfo : ItemInfoBase
    {
        /// <summary>
        /// Casts slotType both ways; a byte not defined in EquipmentSlotType is returned unchecked.
        /// </summary>
        public EquipmentSlotType EquipmentSlot
        {
            get { return (EquipmentSlotType)slotType; }
            set { slotType = (byte)value; }
        }

        /// <summary>
        /// The parameterless form leaves idItem at 0.
        /// </summary>
        public ItemInfo() : base(0)
        {
        }

        public ItemInfo(int idItem) : base(idItem)
        {
        }

        /// <summary>
        /// Shallow copy: every field is copied as is, including the readonly idItem.
        /// </summary>
        public ItemInfo Clone()
        {
            return MemberwiseClone() as ItemInfo;
        }
    }
}
