/*
 * Melee weapon settings adding per-character-state settings that carry spread and a speed
 * multiplier.
 */
using System;
using UnityEngine;

namespace GameData.DomainObjects.WeaponSystem
{
    public class MeleeWeaponSettings : WeaponSettings
    {
        [FieldComment(Name = "Состояния игрока *")]
        public WeaponCharacterStateSettings[] characterStateSettings;
    }
}
