/*
 * Jump tuning and per-jump state for a character component. The serialized fields set jump heights
 * in meters, how far a jump carries on flat and steep ground (0 to 1), fall distances for harm and
 * death, and the slowdown after landing. The NonSerialized fields hold a perk height bonus and
 * runtime state such as the jumping flag, button timing and direction. These are not saved with
 * the component.
 */
using System;
using RTS;
using UnityEngine;

namespace Common.Data.Characters
{
    [Serializable]
    public class CharacterJumpingData : MonoBehaviour, IRtsItem
    {
        public bool enabled = true;

        [FieldComment(Name = "обычный прыжок (м)")]
        public float baseHeight = 0.2f;

        [NonSerialized]
        public float baseHeightPerkedBonus = 0;

        [FieldComment(Name = "прыжок с зажатым пробелом (м)")]
        public float extraHeight = 0.3f;

        [FieldComment(Name = "дальность прыжка (0-1)")]
        public float perpAmount = 0.0f;

        [FieldComment(Name = "дальность прыжка на склоне (0-1)")]
        public float steepPerpAmount = 0.5f;

        public float maxDistanceWithoutHurt = 3.5f;

        public float distanceYouDie = 35f;

        [FieldComment(Comment = "Коф замедления", Name = "Замедления движения от падения (множитель)", Group = "Падение")]
        public float slowAfterlandMod = 0.5f;

        [FieldComment(Comment = "Время замедления", Name = "Время замедления движения от падения (с)", Group = "Падение")]
        public float slowAfterlandTime = 2f;

        //internal
        [NonSerialized]
        public bool jumping;

        [NonSerialized]
        public bool holdingJumpButton;

        [NonSerialized]
        public float lastStartTime;

        /// <summary>
        /// Starting at -100 puts the last press far in the past before any press is recorded.
        /// </summary>
        [NonSerialized]
        public float lastButtonDownTime = -100.0f;

        /// <summary>
        /// The jump direction starts straight up.
        /// </summary>
        [NonSerialized]
        public Vector3 jumpDir = Vector3.up;
    }
}
