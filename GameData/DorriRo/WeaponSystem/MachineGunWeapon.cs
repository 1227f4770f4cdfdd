/*
 * Declares a machine-gun weapon type that adds no members, so all its behavior comes from
 * GunWeapon.
 */
using GameData.DomainObjects.WeaponSystem;
using UnityEngine;

namespace DorriRo.WeaponSystem
{
    /// <summary>
    /// Класс, представляющий оружие типа "Пулемет"
    /// </summary>
    public class MachineGunWeapon : GunWeapon
    {
        /// <summary>
        /// Forwards all three arguments unchanged to the GunWeapon constructor.
        /// </summary>
        public MachineGunWeapon(GunWeaponContent settings, WeaponAdditionData additionData, IWeaponShooter shooter)
            : base(settings, additionData, shooter)
        { }
    }
}
