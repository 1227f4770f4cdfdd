/*
 * Gun settings that add per-character-state settings and overheating: a shot count to overheat, 10
 * by default, and a cooling time, 1.5 by default.
 */
using System;
using UnityEngine;

namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class GunWeaponSettings : WeaponSettings
    {
        [FieldComment(Name = "Состояния игрока *")]
        public GunWeaponCharacterStateSettings[] characterStateSettings;

        [FieldComment(Name = "Кол-во выстрелов для перегрева")]
        public int overheatShotCount = 10;

        [FieldComment(Name = "Время остывания")]
        public float coolingDownTime = 1.5f;
    }
}
