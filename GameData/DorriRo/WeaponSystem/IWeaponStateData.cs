/*
 * Defines the weapon state flags and a view of a state with its duration and progress, which
 * Weapon sends to its shooter.
 */
namespace DorriRo.WeaponSystem
{
    /// <summary>
    /// Each value is a single bit, so a group can be tested with &amp;; for example, Reloading |
    /// PreReloading is 6.
    /// </summary>
    [System.Flags]
    public enum WeaponStateType
    {
        Ready = 0x01,
        Reloading = 0x02,
        Firing = 0x04,
        Activating = 0x08,
        Deactivating = 0x010,
        Deactivated = 0x020,
        Recharging = 0x40,
        ActivatingFireMode = 0x80,
        PreReloading = 256,
        AfterReloading = 512,
        PreFiring = 1024,
        AfterFiring = 2048,
        DryFiring = 4096
    }

    public interface IWeaponStateData
    {
        WeaponStateType State { get; }
        float StateDuration { get; }

        /// <summary>
        /// Percent of duration now
        /// </summary>
        float StateProgress { get; }
    }
}
