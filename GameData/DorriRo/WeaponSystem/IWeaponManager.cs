/*
 * Holds a set of weapons and the one in use, and switches between them by slot.
 */
using Common.Data.Weapons;
using UnityEngine;

namespace DorriRo.WeaponSystem
{
    public interface IWeaponManager
    {
        IWeapon CurrentWeapon { get; }

        IWeapon[] Weapons { get; }

        void SelectWeapon(WeaponSlot weaponSlot);
    }
}
