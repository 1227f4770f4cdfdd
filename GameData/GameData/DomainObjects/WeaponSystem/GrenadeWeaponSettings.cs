/*
 * Serializable grenade weapon data that adds nothing to WeaponData.
 */
using System;
using Common.Data.Weapons;

namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class GrenadeWeaponSettings : WeaponData
    {
    }
}
