/*
 * Slot indexes 0 to 7, then None; EquipmentPreset sizes its arrays from all nine values.
 */
namespace MainPlayerData.Characters
{
    public enum EquipmentSlotType : byte
    {
        Weapon1 = 0,
        Weapon2,
        Weapon3,
        Cloth1,
        Cloth2,
        Cloth3,
        Sundry,
        Backpack,
        None
    }
}
