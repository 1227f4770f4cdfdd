/*
 * Unity component that gives a character a Profession, which ID exposes read-only. It is set only
 * through serialization and defaults to Scout. It also holds per-body-part damage multipliers that
 * start at 1.
 */
using System;
using Common.Data.Characters.Soldiers;
using MainPlayerData.Characters;
using RTS;
using UnityEngine;

namespace Common.Data.Characters
{
    public class CharacterData : MonoBehaviour, IRtsItem
    {
        public Profession ID
        {
            get { return id; }
        }

        [SerializeField]
        private Profession id = Profession.Scout;

        [FieldComment(Name = "Коэффициенты урона частей тела")]
        public BodyPartsDamageData bodyPartsDamage = new BodyPartsDamageData();
    }
}
