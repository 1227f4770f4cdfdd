/*
 * Weapon settings for one character state, holding spread settings and a speed multiplier for the
 * character, 1 by default.
 */
using System;
using Common.Data.Characters;
using GameData.DomainObjects.StateSettings;

namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class WeaponCharacterStateSettings : StateSettings<CharacterState>
    {
        [FieldComment(Name = "Настройки разброса")]
        public SpreadSettings spreadSettings;

        [FieldComment(Name = "Скорость персонажа (множ)")]
        public float speedMod = 1f;

        public WeaponCharacterStateSettings()
        {
            // Spread settings are created here so a newly constructed instance does not start with
            // null.
            spreadSettings = new SpreadSettings();
        }
    }
}
