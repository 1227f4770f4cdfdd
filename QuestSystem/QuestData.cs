/*
 * Definition of a quest: its identifiers and text, plus the staged conditions that Quest evaluates
 * against a user's parameters.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using ProtoBuf;
using StorageSystem;

namespace QuestSystem
{
    public class QuestData
    {
        [Preserve]
        public string QuestDataID { get; set; }

        [Preserve]
        public string Caption { get; set; }

        [Preserve]
        public string Description { get; set; }

        [Preserve]
        public virtual ICollection<Condition> QuestConditions { get; set; }

        [Preserve]
        public int MaxInstances { get; set; }

        [Preserve]
        public int DestroyWithSession { get; set; }

        [Preserve]
        public QuestData()
        { }

        /// <summary>
        /// Writes the full type name, ID, caption and description, one per line, for logging.
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder();
            result.AppendLine(GetType().FullName);
            result.AppendLine(this.QuestDataID.ToString());
            result.AppendLine(this.Caption);
            result.AppendLine(this.Description);

            return result.ToString();
        }
    }
}
