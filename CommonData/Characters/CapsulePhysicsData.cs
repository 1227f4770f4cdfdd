/*
 * Unity component holding tuning for a capsule-shaped character body. It covers the slope and step
 * limits on ground and on ladders, speed multipliers on ladders and slopes, collider radius and
 * height for the standing, sitting and lying poses, and the force used to push small physics
 * objects. The values are plain public fields, and their FieldComment labels give units in meters
 * or degrees. Nothing in this class applies them.
 */
using System;
using RTS;
using UnityEngine;

namespace Common.Data.Characters
{
    public class CapsulePhysicsData : MonoBehaviour, IRtsItem
    {
        [FieldComment(Name = "макс угол взбирания на земле (градус)")]
        public float slopeLimit = 45f;

        /// <summary>
        /// The ladder counterparts of slopeLimit and stepOffset carry no FieldComment label, unlike
        /// the ground values.
        /// </summary>
        public float slopeLimitLadder = 95f;

        [FieldComment(Name = "величина шага (м)")]
        public float stepOffset = 0.1f;

        public float stepOffsetLadder = 1f;

        [FieldComment(Name = "множитель скорости на лестнице")]
        public float speedAtLadder = 4f;

        [FieldComment(Name = "множитель скорости на склоне")]
        public float speedAtSlopeGround = 1f;

        [FieldComment(Name = "радиус коллайдера стоя (м)")]
        public float radiusRun = 0.35f;

        [FieldComment(Name = "высота коллайдера стоя (м)")]
        public float heightRun = 1.75f;

        [FieldComment(Name = "радиус коллайдера сидя (м)")]
        public float radiusSit = 0.2f;

        [FieldComment(Name = "высота коллайдера сидя (м)")]
        public float heightSit = 0.75f;

        [FieldComment(Name = "радиус коллайдера лежа (м)")]
        public float radiusLying = 0.75f;

        [FieldComment(Name = "высота коллайдера лежа (м)")]
        public float heightLying = 1.0f;

        [FieldComment(Comment = "cила с которой капсула игрока толкает мелкие физические объекты", Name = "сила толчка обьектов (кг)")]
        public float pushPower = 100;
    }
}
