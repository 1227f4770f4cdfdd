/*
 * Defines a serializable drop-chance entry and a family of modifier data types. Each type extends
 * ModifierData with tunable multipliers or amounts, and FieldComment attaches an editor label to
 * each field.
 */
using System;
using UnityEngine;

namespace Common.Data.Items
{
    [System.Serializable]
    public class ItemChanceCategory
    {
        public string categoryId;
        public float chance = 1f;
    }

    public class HealthRegenerationModifierData : ModifierData
    {
        [FieldComment(Name = "Минимальное кол-во здоровья для включения восстановления, в %")]
        [Range(0, 1f)]
        public float criticalHealthMultiplier = 30 / 100f;
        [FieldComment(Name = "Максимальное кол-во здоровья для отключения восстановления, в %")]
        [Range(0, 1f)]
        public float maxHealthMultiplier = 50 / 100f;
        [FieldComment(Name = "Кол-во восстанавливаемого здоровья в ед. времени, в %")]
        [Range(0, 1f)]
        public float stepHealthMultiplier = 3 / 100f;
        [FieldComment(Name = "Шаг восстановления здоровья, в сек.")]
        public float timeStep;

        public HealthRegenerationModifierData()
        {
            // Every new instance starts with a step of 1 second, set here rather than by a field
            // initializer.
            timeStep = 1f;
        }
    }

    public class HealthModifierData : ModifierData
    {
        [FieldComment(Name = "Коэффициент здоровья игрока")]
        public float healthMultiplier = 1f;
    }

    public class ExperienceModifierData : ModifierData
    {
        [FieldComment(Name = "Коэффициент получаемого игроком опыта")]
        public int experienceMultiplier;
    }

    public class JumpModifierData : ModifierData
    {
        [FieldComment(Name = "Коэффициент прыжка игрока")]
        public float jumpMultiplier = 1f;
    }

    public class TakenDamageModifierData : ModifierData
    {
        [FieldComment(Name = "Коэффициент поглощения получаемого урона")]
        public float damageAbsorption;
    }

    public class SpeedModifierData : ModifierData
    {
        [FieldComment(Name = "Коэффициент скорости игрока")]
        public float speedMultiplier = 1f;
    }

    /// <summary>
    /// Abstract and empty: it adds no fields and only groups weapon modifiers such as
    /// WeaponAmmoModifierData under one base type.
    /// </summary>
    public abstract class WeaponModifierData : ModifierData
    {
    }

    public class WeaponAmmoModifierData : WeaponModifierData
    {
        [FieldComment(Name = "Увеличение размера обоймы")]
        public int addClipAmmo;
        [FieldComment(Name = "Увеличение ")]
        public int addTotalAmmo;
    }
}
