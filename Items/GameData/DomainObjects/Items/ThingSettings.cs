/*
 * A Unity component implementing RTS.IRtsItem that holds an item's inspector-set type and model
 * object.
 */
using System;
using UnityEngine;
using RTS;

namespace GameData.DomainObjects.Items
{
    public class ThingSettings : MonoBehaviour, IRtsItem
    {
        public ThingType type;

        [FieldComment(Name = "Модель")]
        public GameObject model;
    }

    /// <summary>
    /// Int-backed with default numbering, so Weapon is 0, Cloth is 1 and Perk is 2.
    /// </summary>
    public enum ThingType : int
    {
        Weapon,
        Cloth,
        Perk
    }
}
