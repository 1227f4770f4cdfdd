/*
 * Holds one network snapshot of a player's position, rotation, tick, velocity and timing, plus an
 * interpolation flag and a lost-snapshot count. As a struct with readonly fields, it is copied by
 * value and cannot change after construction.
 */
using UnityEngine;

namespace Common.Data.Objects
{
    /// <summary>
    /// Защищает объект от потерянного снапшота
    /// </summary>
    public struct SnapshotObject
    {
        public readonly int idSnapshot;
        public readonly Vector3 correctPlayerPos;
        public readonly Quaternion correctPlayerRot;
        public readonly int tick;
        public readonly float velocity;
        public readonly double timeSpread;
        public readonly double clientTime;
        public readonly bool isInterpolate;
        public readonly int CountLostSnapshots;

        /// <summary>
        /// The parameters list timeSpread and clientTime before velocity, unlike the field order,
        /// so callers must pass them positionally in this order.
        /// </summary>
        public SnapshotObject(int idSnapshot, Vector3 correctPlayerPos, Quaternion correctPlayerRot, int tick,
            double timeSpread, double clientTime, float velocity, bool isInterpolate, int countLostSnapshots)
        {
            this.idSnapshot = idSnapshot;
            this.correctPlayerPos = correctPlayerPos;
            this.correctPlayerRot = correctPlayerRot;
            this.tick = tick;
            this.timeSpread = timeSpread;
            this.clientTime = clientTime;
            this.velocity = velocity;
            this.isInterpolate = isInterpolate;
            CountLostSnapshots = countLostSnapshots;
        }
    }
}
