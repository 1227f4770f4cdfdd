/*
 * The weapon's owner as the weapon sees it: where and in which direction to attack, and whether it
 * is a proxy. It also receives the callbacks for state change, bullet hit, fire and misfire.
 */
using Common.Data.Weapons;
using DorriRo.Weapons;
using UnityEngine;

namespace DorriRo.WeaponSystem
{
    public interface IWeaponShooter
    {
        bool IsProxy { get; }
        Vector3 AttackPosition { get; }
        Quaternion AttackDirection { get; }

        /// <summary>
        /// Point in world space where weapon should fire
        /// </summary>
        Vector3 WeaponFirePosition { get; }
        void OnWeaponStateChanged(IWeaponStateData weaponStateData);

        void OnBulletHit(IHit hit);
        void OnWeaponFire(bool overheated);
        void OnWeaponMisfire();
    }

}
