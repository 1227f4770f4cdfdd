/*
 * Serializable record naming the primary, secondary and melee weapons as strings, each field
 * labelled through FieldComment's Name.
 */
namespace MainPlayerData.Characters
{
    [System.Serializable]
    public class EquipmentData
    {
        [System.FieldComment(Name = "Первичное оружие")]
        public string primaryWeapon;

        [System.FieldComment(Name = "Вторичное оружие")]
        public string secondaryWeapon;

        [System.FieldComment(Name = "Оружие ближнего боя")]
        public string meleeWeapon;
    }
}
