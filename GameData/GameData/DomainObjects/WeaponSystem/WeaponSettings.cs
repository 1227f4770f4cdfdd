/*
 * Unity component holding a weapon's type string and its first- and third-person view settings.
 */
using System;
using Common.Data.Weapons;
using UnityEngine;
using RTS;
using EffectSystem;
using SoundSystem;

namespace GameData.DomainObjects.WeaponSystem
{
    public class WeaponSettings : MonoBehaviour, IRtsItem
    {
        /// <summary>
        /// Plain string with no editor attribute and no default value.
        /// </summary>
        public string weaponType;

        [FieldComment(Name = "Параметры от 1-го лица")]
        public FPSWeaponAvatarSettings fpsControllerSettings;

        [FieldComment(Name = "Параметры от 3-го лица")]
        public TPSWeaponAvatarSettings tpsControllerSettings;
    }
}
