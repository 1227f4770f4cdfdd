/*
 * Defines serializable records for an entity's birth and snapshot, plus a read-only view that
 * passes its property reads through to a wrapped snapshot.
 */
using System;
using MathSystem;

namespace EntitySystem
{
    [ProtoBuf.ProtoContract(ImplicitFields=ProtoBuf.ImplicitFields.AllFields)]
    [Serializable]
    public struct EntityBirthData
    {
        public int id;
        public string kindID;
        public Vect3 position;
        public Quant rotation;
    }
    public class EntitySnapshot : IEntitySnapshot
    {
        /// <summary>
        /// Stored by reference, not copied, so later changes to the snapshot show through the
        /// properties.
        /// </summary>
        protected SnapshotBase snapshot;

        /// <summary>
        /// A null snapshot is accepted here, but then every property getter throws
        /// NullReferenceException.
        /// </summary>
        public EntitySnapshot(SnapshotBase snapshot)
        {
            this.snapshot = snapshot;
        }

        public int ID { get { return snapshot.id;} }
        public string KindID { get { return snapshot.kindID;} }
        public byte State { get { return snapshot.state; } }
        /// <summary>
        /// Returns the array itself, so callers can change its elements.
        /// </summary>
        public int[] Subsnapshots { get { return snapshot.subsnapshots; } }
    }
    public interface IEntitySnapshot
    {
        int ID { get; }
        string KindID { get; }
        byte State { get; }
        int[] Subsnapshots { get; }
    }

    [ProtoBuf.ProtoContract(ImplicitFields=ProtoBuf.ImplicitFields.AllFields)]
    [Serializable]
    public class SnapshotBase
    {
        /// <summary>
        /// Defaults to -1 when no id is set.
        /// </summary>
        public int id = -1;
        public string kindID;
        public byte state;
        public int[] subsnapshots;
    }
}
