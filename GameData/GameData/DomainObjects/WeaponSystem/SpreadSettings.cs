/*
 * Spread settings in degrees. The base range is limited to 0 to 45, and the spread added per shot
 * to 0 to 90. The return speed is 5 degrees per second by default and the multiplier 1.
 */
using System;
using UnityEngine;
using RTS;

namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class SpreadSettings
    {
        /// <summary>
        /// x and y are the lower and upper bounds of the base spread range.
        /// </summary>
        [FieldComment(Name = "Разброс [в градусах]")]
        [MinMaxFloat(0f, 45f)]
        public Vector2 spread;

        [FieldComment(Name = "Разброс на выстрел [в градусах]")]
        [RangeFloat(0f, 90f)]
        public float addSpreadPerShot;

        [FieldComment(Name = "Скорость возврата в базовое значение [град. в сек.]")]
        public float restoreAngleSpeed = 5f;

        [FieldComment(Name = "Множитель разброса [в градусах]")]
        public float multiplier = 1f;
    }
}
