/*
 * A read view of a weapon's clip and reserve ammo counts, plus a way to add ammo.
 */
namespace DorriRo.WeaponSystem
{
    public interface IWeaponAmmoData
    {
        int AmmoInClip { get; }
        int ClipCapacity { get; }
        int TotalAmmo { get; }
        int MaxAmmo { get; }
        int AddAmmo(int count, bool includeClip);
    }
}
