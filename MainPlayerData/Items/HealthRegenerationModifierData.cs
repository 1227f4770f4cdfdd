/*
 * Holds a health-regeneration modifier's settings, which are three fractions and a time step of 1;
 * nothing here range-checks them.
 */
using System;

namespace MainPlayerData.Items
{
    public class HealthRegenerationModifierData : ModifierData
    {
        /// <summary>
        /// The only field here without a FieldComment label; it defaults to 0.3.
        /// </summary>
        public float criticalHealthMultiplier = 0.3f;

        [FieldComment(Name = "Максимальное кол-во здоровья для отключения восстановления, в %")]
        public float maxHealthMultiplier = 0.5f;
        [FieldComment(Name = "Кол-во восстанавливаемого здоровья в ед. времени, в %")]
        public float stepHealthMultiplier = 0.03f;
        [FieldComment(Name = "Шаг восстановления здоровья, в сек.")]
        public float timeStep = 1f;
    }
}
