/*
 * The contract a weapon exposes to its owner: its current state and fire mode, per-frame Update
 * and FixedUpdate calls, input queued with AddAction and cleared with StopActions, and optional
 * ammo, spread and recoil views.
 */
using Common.Data.Weapons;
using DorriRo.Weapons;

namespace DorriRo.WeaponSystem
{
    public interface IWeapon
    {
        WeaponFireMode FireMode { get; }
        WeaponStateType State { get; }

        void Update();

        void FixedUpdate();

        bool IsFiring { get; }

        bool IsReloading { get; }

        bool IsRecharging { get; }

        bool IsDeactivating { get; }

        bool IsDeactivated { get; }

        bool IsPreFiring { get; }

        float ReloadingProgress { get; }

        float AltModeChargeProgress { get; }

        string AimId { get; }

        float ModSpeed { get; }

        void AddAction(WeaponAction weaponAction);

        void StopActions();

        IWeaponAmmoData AmmoData { get; }
        IWeaponSpreadData SpreadData { get; }
        IWeaponRecoilData RecoilData { get; }
    }
}
