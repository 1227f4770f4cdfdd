/*
 * The visual side of a weapon. ITargetWeapon gives a target's position and bounds. IWeaponAvatar
 * exposes the model, the fire point and direction, aiming through ViewTo, and hooks for state
 * changes, fire and misfire.
 */
using Common.Data.Weapons;
using UnityEngine;

namespace DorriRo.WeaponSystem
{
    public interface ITargetWeapon
    {
        Vector3 Location { get; }
        Bounds Dimensions { get; }
    }

    public interface IWeaponAvatar
    {
        GameObject Model { get; }

        bool Enabled { get; set; }

        Transform Root { get; }

        WeaponKind Kind { get; }

        Vector3 FirePosition { get; }
        Quaternion FireDirection { get; }

        void ViewTo(Vector3 targetPosition);
        void ViewTo(Vector3 targetPosition, bool axisY);

        void AddTarget(ITargetWeapon target);

        void Destroy();

        void Update();

        void FixedUpdate();

        void SetState(int flags, bool forceSet);

        void SetWeaponState(IWeaponStateData weaponStateData);

        void FireEvent(bool overheated);

        void MisfireEvent();
    }

}
