namespace MainPlayerData.Characters
{
    using System;

    /// <summary> Набор экипировки одного профиля </summary>
    public class EquipmentPreset
    {
        /// <summary> Идентификатор пресета экипировки </summary>
        public byte Preset { get; set; }

        /// <summary> Первичное оружие </summary>
        public int Weapon1
        {
            get { return items[(int) EquipmentSlotType.Weapon1]; }
            set { items[(int) EquipmentSlotType.Weapon1] = value; }
        }

        /// <summary> Вторичное оружие </summary>
        public int Weapon2
        {
            get { return items[(int) EquipmentSlotType.Weapon2]; }
            set { items[(int) EquipmentSlotType.Weapon2] = value; }
        }

        /// <summary> Оружие ближнего боя </summary>
        public int Weapon3
        {
            get { return items[(int) EquipmentSlotType.Weapon3]; }
            set { items[(int) EquipmentSlotType.Weapon3] = value; }
        }

        /// <summary> Первая одежда </summary>
        public int Cloth1
        {
            get { return items[(int) EquipmentSlotType.Cloth1]; }
            set { items[(int) EquipmentSlotType.Cloth1] = value; }
        }

        /// <summary> Вторая одежда </summary>
        public int Cloth2
        {
            get { return items[(int) EquipmentSlotType.Cloth2]; }
            set { items[(int) EquipmentSlotType.Cloth2] = value; }
        }

        /// <summary> Третья одежда </summary>
        public int Cloth3
        {
            get { return items[(int) EquipmentSlotType.Cloth3]; }
            set { items[(int) EquipmentSlotType.Cloth3] = value; }
        }

        /// <summary> Мелочи </summary>
        public int Sundry
        {
            get { return items[(int) EquipmentSlotType.Sundry]; }
            set { items[(int) EquipmentSlotType.Sundry] = value; }
        }

        /// <summary> Рюкзак </summary>
        public int Backpack
        {
            get { return items[(int) EquipmentSlotType.Backpack]; }
            set { items[(int) EquipmentSlotType.Backpack] = value; }
        }

        /// <summary> Возвращает идентификатор индивидуального предмета экипировки </summary>
        /// <param name="slot">Слот-идентификатор экипировки</param>
        /// <returns>Значение идентификатора</returns>
        public int GetItem(int slot)
        {
            // slot must lie between 0 and slotCount - 1, otherwise this throws
            // IndexOutOfRangeException.
            return items[slot];
        }

        /// <summary> Задает идентификатор индивидуального предмета пользователя </summary>
        /// <param name="slot">Слот-идентификатор экипировки</param>
        /// <param name="item">Идентификатор предмета пользователя</param>
        public void SetItem(int slot, int item)
        {
            // The same range rule as GetItem applies. Values are stored without any check.
            items[slot] = item;
        }

        // список идентификаторов personalItemID
        private int[] items = new int[slotCount];
        /// <summary>
        /// Counts every EquipmentSlotType member, None included, so there are 9 slots. Static
        /// initialization runs before any instance builds its array.
        /// </summary>
        public static readonly int slotCount = Enum.GetValues(typeof(EquipmentSlotType)).Length;
    }
}
