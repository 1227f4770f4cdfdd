/*
 * A modifier agent for weapons: writable ammo counts, multipliers for spread, reload and attack
 * time, and an optional override of the reloading type.
 */
using MainPlayerData.Items;
using Common.Data.Weapons;

namespace DorriRo.WeaponSystem
{
    public interface IWeaponModifierAgent : IModifierAgent
    {
        int ClipAmmo { get; set; }
        int TotalAmmo { get; set; }
        float SpreadMultiplier { get; set; }
        float ReloadTimeMultiplier { get; set; }
        float AttackTimeMultiplier { get; set; }

        bool OverrideReloadingType { get; set; }
        ReloadingType ReloadingType { get; set; }
    }
}
