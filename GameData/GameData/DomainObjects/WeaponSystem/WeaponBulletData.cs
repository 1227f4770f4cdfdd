/*
 * Shot data for each weapon: bullet type, bullets per shot, force and distance, filled in by
 * WeaponContent and its subclasses.
 */
using System;
using Common.Data.Weapons;
using UnityEngine;

namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class WeaponBulletData
    {
        public BulletType bulletType;
        public int bulletsCount;

        public float force;
        public float distance;
    }
}
