using System;
using RTS;
using UnityEngine;

namespace Common.Data.Characters
{
    /// <summary>
    /// Tuning for sliding down steep slopes. The speeds here are multipliers, not m/s.
    /// </summary>
    [Serializable]
    public class CharacterSlidingData : MonoBehaviour, IRtsItem
    {
        [FieldComment(Name = "вкл/выкл скольжение")]
        public bool enabled = true;

        /// <summary>
        /// Matches the default ground slopeLimit of 45 degrees in CapsulePhysicsData.
        /// </summary>
        [FieldComment(Comment = "Мин. угол склона для скольжения", Name = "Мин. угол склона для скольжения (градусы)")]
        public float slopeAngleIsSliding = 45; // выше этого угла плагин понимает что можно скользить

        [FieldComment(Name = "скорость скольжения (множитель)")]
        public float slidingSpeed = 10; // скорость скольжения игрока

        [FieldComment(Name = "сила скольжения боком (множитель)")]
        public float sidewaysControl = 1; //управление боком во время скольжения 

        [FieldComment(Name = "сила скольжения в направлении движения (множитель)")]
        public float speedControl = 0.4f; // швидкість
    }
}
