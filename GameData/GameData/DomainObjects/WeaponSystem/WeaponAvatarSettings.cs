/*
 * Weapon view settings shared by the first- and third-person types. They hold the model prefab and
 * effects for muzzle flash, barrel smoke, shell casings and casing smoke. Each effect is created
 * empty by default.
 */
using System;
using EffectSystem;
using UnityEngine;

namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class WeaponAvatarSettings
    {
        [FieldComment(Name = "Модель (префаб)")]
        public GameObject model;

        [FieldComment(Name = "Эффект выстрела")]
        public WeaponEffectSettings muzzleFlashSetting = new WeaponEffectSettings();

        [FieldComment(Name = "Эффект дыма от ствола")]
        public WeaponEffectSettings muzzleSmokeSetting = new WeaponEffectSettings();

        [FieldComment(Name = "Эффект гильз")]
        public WeaponEffectSettings shellSetting = new WeaponEffectSettings();

        [FieldComment(Name = "Эффект дыма гильз")]
        public WeaponEffectSettings shellSmokeSetting = new WeaponEffectSettings();
    }
}
