/*
 * Unity component for a grenade trail. It holds the prefab, the start and end widths (both 0.1 by
 * default) and how long the effect is shown, 3 by default.
 */
using System;
using Common.Data.Weapons;
using UnityEngine;
using RTS;

namespace GameData.DomainObjects.WeaponSystem
{
    public class GrenadeStrafeSettings : MonoBehaviour, IRtsItem
    {
        [FieldComment(Name = "Префаб стрэйфа")]
        public GameObject prefab;

        [FieldComment(Name = "Начальная толщина")]
        public float startWidth = 0.1f;

        [FieldComment(Name = "Конечная толщина")]
        public float finishWidth = 0.1f;

        [FieldComment(Name = "Время показа эффекта")]
        public float showTime = 3f;
    }
}
