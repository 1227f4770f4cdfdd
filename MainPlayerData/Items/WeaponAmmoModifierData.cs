/*
 * Weapon modifier data with amounts added to clip ammo and total ammo.
 */
namespace MainPlayerData.Items
{
    public class WeaponAmmoModifierData : WeaponModifierData
    {
        public int addClipAmmo;
        public int addTotalAmmo;
    }
}
