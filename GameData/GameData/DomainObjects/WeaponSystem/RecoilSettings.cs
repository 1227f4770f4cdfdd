/*
 * Recoil settings in degrees for each axis. They hold the maximum, the amount added per shot and a
 * return speed in degrees per second. By default recoil is 2 per shot up to 30, both on the y
 * axis.
 */
using System;
using UnityEngine;

namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class RecoilSettings
    {
        [FieldComment(Name = "Максмальная отдача по осям [в градусах]")]
        public Vector2 maxRecoil = new Vector2(0f, 30f);

        [FieldComment(Name = "Отдача на выстрел [в градусах]")]
        public Vector2 addRecoilPerShot = new Vector2(0f, 2f);

        [FieldComment(Name = "Скорость возврата после отдачи [град. в сек.]")]
        public float restoreAngleSpeed = 30f;
    }
}
