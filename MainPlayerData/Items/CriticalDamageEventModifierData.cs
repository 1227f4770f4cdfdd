/*
 * Stores two tunable values for a critical-damage modifier: a multiplier defaulting to 0.1 and a
 * duration defaulting to 10.
 */
using System;

namespace MainPlayerData.Items
{
    public class CriticalDamageEventModifierData : ModifierData
    {
        [FieldComment(Name = "Коэффициент увеличения урона, при нанесении критического урона")]
        public float damageMultiplier = 0.1f;
        [FieldComment(Name = "Время действия увеличения урона, после нанесения критического урона")]
        public float activeTime = 10;
    }
}
