/*
 * Per-user state of one quest: status, rewards and parameter amounts. The byte-array properties
 * convert rewards and parameters to and from Packer's format for storage, with empty arrays
 * standing for nothing stored.
 */
using System.Collections.Generic;
using StorageSystem;
using System.Text;

namespace QuestSystem
{
    public class QuestSnapshot
    {
        [Preserve]
        public string ID { get; set; }

        [Preserve]
        public string QuestDataID { get; set; }

        [Preserve]
        public string UserID { get; set; }

        [Preserve]
        public QuestStatus Status { get; set; }

        [Preserve]
        public List<string> Reward { get; set; }

        [Preserve]
        public List<Parameter> Parameters { get; set; }

        /// <summary>
        /// A null Reward packs to an empty array, and the setter turns an empty array back into
        /// null, so a null reward round-trips as null. An empty but non-null list is still passed
        /// to Packer.
        /// </summary>
        public byte[] RewardsProtobuf
        {
            get
            {
                if (Reward == null)
                    return new byte[0];

                return Packer.Pack(Reward);
            }
            set
            {
                // An empty or null value stands for no rewards.
                if (value == null || value.Length == 0)
                    Reward = null;
                else
                    Reward = Packer.Unpack<List<string>>(value);
            }
        }

        /// <summary>
        /// A null list and an empty list both pack to an empty array. The setter restores that as a
        /// new empty list, so a null Parameters comes back non-null.
        /// </summary>
        public byte[] ParametersProtobuf
        {
            get
            {
                if (Parameters == null || Parameters.Count == 0)
                    return new byte[0];

                return Packer.Pack(Parameters);
            }
            set
            {
                // A null or empty value gives an empty list.
                if (value == null || value.Length == 0)
                    Parameters = new List<Parameter>();
                else
                    Parameters = Packer.Unpack<List<Parameter>>(value);
            }
        }

        [Preserve]
        public QuestSnapshot()
        { }

        public override string ToString()
        {
            var result = new StringBuilder();
            result.AppendLine(GetType().FullName);
            result.AppendLine(this.ID);
            result.AppendLine(this.Status.ToString());
            // For a List, ToString gives its type name rather than its items; a null Reward writes
            // an empty line.
            result.AppendLine(this.Reward != null ? this.Reward.ToString() : string.Empty);

            return result.ToString();
        }
    }
}
