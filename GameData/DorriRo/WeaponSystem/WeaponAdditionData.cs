/*
 * Holds the combined effect of a weapon's attachments. WeaponsManager.AddWeapon has the modifier
 * factory write into one instance per weapon. The multipliers default to 1 and the bonuses to 0,
 * so a weapon with no attachments keeps its base values.
 */
using Common.Data.Items;
using Common.Data.Weapons;

namespace DorriRo.WeaponSystem
{
    public class WeaponAdditionData : IWeaponModifierAgent
    {
        public int ClipAmmo { get; set; }
        public int TotalAmmo { get; set; }

        public float SpreadMultiplier { 
            get { return spreadMultiplier; } 
            set { spreadMultiplier = value; } }
        public float ReloadTimeMultiplier { 
            get { return reloadTimeMultiplier; } 
            set { reloadTimeMultiplier = value; } }
        public float AttackTimeMultiplier { 
            get { return attackTimeMultiplier; } 
            set { attackTimeMultiplier = value; } }

        /// <summary>
        /// ReloadingType is used by GunWeapon.ReloadClip only when this flag is set.
        /// </summary>
        public bool OverrideReloadingType { get; set; }
        public ReloadingType ReloadingType { get; set; }

        private float spreadMultiplier = 1f;
        private float reloadTimeMultiplier = 1f;
        private float attackTimeMultiplier = 1f;
    }
}
