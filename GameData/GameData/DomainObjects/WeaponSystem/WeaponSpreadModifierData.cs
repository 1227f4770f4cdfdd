/*
 * Weapon modifier that multiplies spread, 1 by default.
 */
using System;
using Common.Data.Items;

namespace GameData.DomainObjects.WeaponSystem
{
    public class WeaponSpreadModifierData : WeaponModifierData
    {
        [FieldComment(Name = "Увеличение разброса на множитель")]
        public float spreadMultiplier = 1f;
    }
}
