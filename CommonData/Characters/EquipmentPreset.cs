/*
 * Stores the item of one equipment preset for each EquipmentSlotType in an int array sized to the
 * enum's value count. The named properties cast their slot enum to an array index, while GetItem
 * and SetItem take a raw index. Both ways assume the enum values run from 0 to count minus 1.
 * Slots never set read 0. Preset is a byte identifier that EquipmentInfo assigns.
 */
using System;
using MainPlayerData.Characters;

namespace Common.Data.Characters
{
    [Serializable]
    public class EquipmentPreset
    {
        /// <summary>
        /// Counted once for the type from the enum's values, not from the named properties below.
        /// The static field is set before any instance's items array is built.
        /// </summary>
        public static readonly int slotCount = Enum.GetValues(typeof(EquipmentSlotType)).Length;

        public byte Preset { get; set; }

        public int Weapon1
        {
            get { return items[(int)EquipmentSlotType.Weapon1]; }
            set { items[(int)EquipmentSlotType.Weapon1] = value; }
        }

        public int Weapon2
        {
            get { return items[(int)EquipmentSlotType.Weapon2]; }
            set { items[(int)EquipmentSlotType.Weapon2] = value; }
        }

        public int Weapon3
        {
            get { return items[(int)EquipmentSlotType.Weapon3]; }
            set { items[(int)EquipmentSlotType.Weapon3] = value; }
        }

        public int Cloth1
        {
            get { return items[(int)EquipmentSlotType.Cloth1]; }
            set { items[(int)EquipmentSlotType.Cloth1] = value; }
        }

        public int Cloth2
        {
            get { return items[(int)EquipmentSlotType.Cloth2]; }
            set { items[(int)EquipmentSlotType.Cloth2] = value; }
        }

        public int Cloth3
        {
            get { return items[(int)EquipmentSlotType.Cloth3]; }
            set { items[(int)EquipmentSlotType.Cloth3] = value; }
        }

        public int Sundry
        {
            get { return items[(int)EquipmentSlotType.Sundry]; }
            set { items[(int)EquipmentSlotType.Sundry] = value; }
        }

        public int Backpack
        {
            get { return items[(int)EquipmentSlotType.Backpack]; }
            set { items[(int)EquipmentSlotType.Backpack] = value; }
        }

        private int[] items = new int[slotCount];

        /// <summary>
        /// There is no bounds check, so a slot outside 0 to slotCount-1 throws
        /// IndexOutOfRangeException. For example, SetItem((int)EquipmentSlotType.Backpack, 42)
        /// makes Backpack return 42.
        /// </summary>
        public int GetItem(int slot)
        {
            return items[slot];
        }

        public void SetItem(int slot, int item)
        {
            items[slot] = item;
        }
    }
}
