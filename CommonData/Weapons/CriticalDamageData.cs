/*
 * Describes a critical hit as a damage percentage of base plus a chance kept to 0..1 by Range.
 */
using System;
using UnityEngine;

namespace Common.Data.Weapons
{
    [Serializable]
    public class CriticalDamageData
    {
        [FieldComment(Name = "Урон, % от базового")]
        public float percent;
        [Range(0, 1f)]
        [FieldComment(Name = "Шанс")]
        public float chance;
    }
}
