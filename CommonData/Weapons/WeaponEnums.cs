using System;

namespace Common.Data.Weapons
{
    public enum WeaponKind
    {
        Machinegun,
        HeavyMachinegun
    }

    /// <summary>
    /// A weapon's inputs of one frame.
    /// </summary>
    [Flags]
    public enum WeaponAction
    {
        EMPTY = 0,
        Fire = 1,
        ALT_FIRE = 2,
        Reload = 4
    }

    /// <summary>
    /// Continuous is the alt mode, held while ALT_FIRE is pressed.
    /// </summary>
    public enum WeaponFireMode
    {
        Normal,
        Continuous
    }

    /// <summary>
    /// Indexes WeaponsManager's weapons from 0.
    /// </summary>
    public enum WeaponSlot : byte
    {
        Primary,
        Secondary,
        Melee
    }

    /// <summary>
    /// The names are the keys of the bullet pools.
    /// </summary>
    public enum BulletType
    {
        ray,
        SHOTGUN,
        PELLET,
        ROCKET
    }

    /// <summary>
    /// ClipReload fills the clip in one cycle; BulletReload loads one round per cycle.
    /// </summary>
    public enum ReloadingType
    {
        ClipReload,
        BulletReload
    }
}
