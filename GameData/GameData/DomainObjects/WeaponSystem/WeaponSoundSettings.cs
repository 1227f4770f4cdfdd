/*
 * Unity component listing the sound names for each weapon phase. These are fire with its before
 * and after sounds, reload with its before and after sounds, activation, and misfire or
 * empty-magazine click. It also holds an audio prefix.
 */
using System;
using Common.Data.Weapons;
using RTS;
using SoundSystem;
using UnityEngine;

namespace GameData.DomainObjects.WeaponSystem
{
    [System.Serializable]
    public class WeaponSoundSettings : MonoBehaviour, IRtsItem
    {
        /// <summary>
        /// Each sound is stored as a name string tagged with SoundName, not as an AudioClip.
        /// </summary>
        [FieldComment(Name = "Звук выстрела")]
        [SoundName]
        public string fireSound;
        [FieldComment(Name = "Звук перед выстрелом")]
        [SoundName]
        public string preFireSound;
        [FieldComment(Name = "Звук после выстрелом")]
        [SoundName]
        public string afterFireSound;
        [FieldComment(Name = "Звук перед перезарядкой")]
        [SoundName]
        public string preReloadSound;
        [FieldComment(Name = "Звук перезарядки")]
        [SoundName]
        public string reloadSound;
        [FieldComment(Name = "Звук после перезарядки")]
        [SoundName]
        public string afterReloadSound;
        [FieldComment(Name = "Звук активации")]
        [SoundName]
        public string activateSound;
       
        [FieldComment(Name = "Звук осечки / клик при пустом магазине")]
        [SoundName]
        public string misfireSound;

        /// <summary>
        /// Defaults to pistol, so a weapon that never sets it uses the pistol prefix.
        /// </summary>
        [FieldComment(Name = "Аудио префикс")]
        public WeaponsSoundsPrefix audioPrefix = WeaponsSoundsPrefix.pistol;
    }
}
