/*
 * Movement tuning and per-frame motion state for a character component. The serialized fields set
 * top speeds forward, sideways and backward in m/s, an overall modifier, multipliers for sitting,
 * lying and aiming, ground and air acceleration, gravity, the fall speed cap and the footstep
 * sound tempo. slopeSpeedMultiplier is keyed from -90 to 90: it holds 1 up to 0 and rises to 2 at
 * 90. The NonSerialized fields carry collision flags, velocities and hit points between frames and
 * are not saved.
 */
using System;
using RTS;
using UnityEngine;

namespace Common.Data.Characters
{
    [Serializable]
    public class CharacterMovementData : MonoBehaviour, IRtsItem
    {
        [FieldComment(Name = "скорость движения вперед (м/с)")]
        public float maxForwardSpeed = 8.0f;

        [FieldComment(Name = "cкорость движения в стороны (м/с)")]
        public float maxSidewaysSpeed = 7.0f;

        [FieldComment(Name = "скорость движения назад (м/с)")]
        public float maxBackwardsSpeed = 6.0f;

        public float modSpeed = 1f;

        [FieldComment(Name = "Скорость движения для позы сидя (множитель)")]
        public float cSpeedStateSit = 1f;

        [FieldComment(Name = "Скорость движения для позы лежа (множитель)")]
        public float cSpeedStateLying = 1f;

        /// <summary>
        /// Aiming halves movement by default: an 8 m/s forward speed becomes 4 m/s.
        /// </summary>
        [FieldComment(Name = "Множитель движения при прицеливании")]
        public float cSpeedStateSighting = 0.5f;
        /// <summary>
        /// Подъемы
        /// </summary>
        public AnimationCurve slopeSpeedMultiplier = new AnimationCurve(new Keyframe(-90, 1), new Keyframe(0, 1), new Keyframe(90, 2));

        [FieldComment(Name = "Сила инерции при движении (кг)")]
        public float maxGroundAcceleration = 1;

        [FieldComment(Name = "Сила инерции при движении в воздухе (кг)")]
        public float maxAirAcceleration = 3.0f;

        [FieldComment(Name = "гравитация (м/кг*с)")]
        public float gravity = 25.0f;

        [FieldComment(Name = "максимальная скорость падения (м/с)")]
        public float maxFallSpeed = 40.0f;

        [FieldComment(Name = "Темп звуков шагов игрока")]
        public float soundStepDelay = 1f;


        //Specific Data
        [NonSerialized]
        public CollisionFlags collisionFlags;

        [NonSerialized]
        public Vector3 frameVelocity = Vector3.zero;

        [NonSerialized]
        public Vector3 hitPoint = Vector3.zero;

        /// <summary>
        /// x starts at infinity, so this value cannot equal any real hit point until one is stored.
        /// </summary>
        [NonSerialized]
        public Vector3 lastHitPoint = new Vector3(Mathf.Infinity, 0, 0);

        [NonSerialized]
        public Vector3 velocity;
    }
}
