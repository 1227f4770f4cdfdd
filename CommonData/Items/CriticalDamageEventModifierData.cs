/*
 * Modifier component holding two values for the boost after a critical hit: a damage coefficient
 * (default 0.1) and an active time (default 10).
 */
using System;
using RTS;
using UnityEngine;

namespace Common.Data.Items
{
    public class CriticalDamageEventModifierData : ModifierData
    {
        [FieldComment(Name = "Коэффициент увеличения урона, при нанесении критического урона")]
        public float damageMultiplier = 0.1f;
        [FieldComment(Name = "Время действия увеличения урона, после нанесения критического урона")]
        public float activeTime = 10.0f;
    }
}
