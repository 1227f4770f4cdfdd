/*
 * Unity component naming a character's primary, secondary and melee weapons as strings. Each field
 * is tagged with WeaponNameAttribute, a Unity PropertyAttribute.
 */
using System;
using RTS;
using UnityEngine;

namespace Common.Data.Characters
{
    [System.Serializable]
    public class EquipmentData : MonoBehaviour, IRtsItem
    {
        [WeaponName, FieldComment(Name = "Первичное оружие")]
        public string primaryWeapon;

        [WeaponName, FieldComment(Name = "Вторичное оружие")]
        public string secondaryWeapon;

        [WeaponName, FieldComment(Name = "Оружие ближнего боя")]
        public string meleeWeapon;
    }
}
