/*
 * A Condition ties a Parameter threshold and a comparison to one quest stage of one quest
 * definition. Parameter plays two roles: inside a condition it is the target, and inside a
 * snapshot it is the user's running value. Its Amount is kept as text and parsed according to its
 * Type string.
 */
using ProtoBuf;
using System.Linq.Expressions;
using StorageSystem;

namespace QuestSystem
{
    public class Condition
    {
        [Preserve]
        public string ID { get; set; }

        [Preserve]
        public string QuestDataID { get; set; }

        [Preserve]
        public QuestStatus Stage { get; set; }

        [Preserve]
        public ExpressionType Expr { get; set; }

        [Preserve]
        public Parameter Parameter { get; set; }

        [Preserve]
        public Condition()
        { }
    }

    [ProtoContract]
    public class Parameter
    {
        /// <summary>
        /// These ProtoMember tags identify the fields in the protobuf encoding, so changing them
        /// stops stored data from being read back.
        /// </summary>
        [ProtoMember(10)]
        [Preserve]
        public string Name { get; set; }

        [ProtoMember(20)]
        [Preserve]
        public string Amount { get; set; }

        [ProtoMember(30)]
        [Preserve]
        public string Type { get; set; }

        [ProtoMember(40)]
        [Preserve]
        public bool Done { get; set; }

        [Preserve]
        public Parameter()
        { }
    }
}
