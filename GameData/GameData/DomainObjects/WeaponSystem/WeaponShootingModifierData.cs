/*
 * Weapon modifier that scales attack time by a multiplier, 1 by default.
 */
using System;
using Common.Data.Items;

namespace GameData.DomainObjects.WeaponSystem
{
    public class WeaponShootingModifierData : WeaponModifierData
    {
        [FieldComment(Name = "Множитель времени выстрела")]
        public float attackTimeMultiplier = 1f;
    }
}
