/*
 * Unity component holding the look and speed of a projectile trail: prefab, material, length,
 * width, tint colour and flight speed. Length and width default to 1, colour to white and speed to
 * 100.
 */
using System;
using UnityEngine;
using RTS;

namespace GameData.DomainObjects.WeaponSystem
{
    public class BulletStrafeSettings : MonoBehaviour, IRtsItem
    {
        [FieldComment(Name = "Модель снаряда [префаб]")]
        public GameObject prefab;

        [FieldComment(Name = "Материал")]
        public Material material;

        [FieldComment(Name = "Длинна эффекта")]
        public float lenght = 1f;

        [FieldComment(Name = "Толщина эффекта")]
        public float width = 1f;

        [FieldComment(Name = "Цвет меша эффекта")]
        public Color color = Color.white;

        [FieldComment(Name = "Скорость полета")]
        public float flySpeed = 100f;
    }
}
