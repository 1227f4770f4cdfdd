using System;
using UnityEngine;

namespace Common.Data.Weapons
{
    /// <summary>
    /// A weapon's tuning, read by Weapon and WeaponContent; times in seconds, distances in metres.
    /// </summary>
    [Serializable]
    public class WeaponData
    {
        public WeaponKind weaponKind;
        public WeaponSlot weaponSlot;

        public float force;
        public float maxAttackDistance;
        public AnimationCurve damageCurve;
        public float maxSplashRadius;
        public float splashDamageMult;

        public float altModeChargeTime;
        public float activatingTime;
        public float deactivatingTime;
        public float attackTime;
        public float preAttackTime;
        public float afterAttackTime;
        /// <summary>
        /// A fresh press fires again once this much of the attack time has passed.
        /// </summary>
        public float minAttackTime;
    }

    /// <summary>
    /// A gun: its bullets, ammo and reload cycle.
    /// </summary>
    [Serializable]
    public class GunWeaponData : WeaponData
    {
        public BulletType bulletType;
        public int bulletsCount;
        public int clipCapacity;
        public int maxAmmoCount;

        public ReloadingType reloadingType;
        public float preReloadTime;
        public float reloadTime;
        public float afterReloadTime;
        public float rechargeTime;

        public bool resetAltModeOnRecharge;
        public bool resetReloadingOnFire;
    }

    [Serializable]
    public class MeleeWeaponData : WeaponData
    {
        /// <summary>
        /// Fraction (0-1) of the attack time after which the hit lands.
        /// </summary>
        public float fireDelay;
    }

    /// <summary>
    /// A weapon's state as sent over the network; state holds a WeaponStateType value.
    /// </summary>
    [Serializable]
    public class WeaponInfo
    {
        public int state;
        public int clipAmmo;
        public int totalAmmo;
    }
}
