/*
 * Holds one health multiplier for a modifier, defaulting to 1.
 */
using System;

namespace MainPlayerData.Items
{
    public class HealthModifierData : ModifierData
    {
        [FieldComment(Name = "Коэффициент здоровья игрока")]
        public float healthMultiplier = 1;
    }
}
