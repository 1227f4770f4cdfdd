/*
 * Weapon modifier for reloading. It can override the reload type, with the override switch off by
 * default, and it scales reload time by a multiplier, 1 by default.
 */
using System;
using Common.Data.Items;
using Common.Data.Weapons;

namespace GameData.DomainObjects.WeaponSystem
{
    public class WeaponReloadModifierData : WeaponModifierData
    {
        [FieldComment(Name = "Переопределять тип перезарядки")]
        public bool overrideReloadingType = false;

        [FieldComment(Name = "Тип перезарядки")]
        public ReloadingType reloadingType;

        [FieldComment(Name = "Множитель времени перезарядки")]
        public float reloadTimeMultiplier = 1f;
    }
}
