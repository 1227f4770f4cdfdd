/*
 * Holds one award record for a quest stage as string properties, each member marked Preserve.
 */
using StorageSystem;

namespace AwardSystem
{
    public class QuestAward
    {
        [Preserve]
        public string QuestAwardID { get; set; }
        [Preserve]
        public string QuestDataID { get; set; }
        [Preserve]
        public string QuestStage { get; set; }
        /// <summary>
        /// Item1 to Item4 are four fixed slots; there is no list, so more items require new
        /// properties.
        /// </summary>
        [Preserve]
        public string Item1 { get; set; }
        [Preserve]
        public string Item2 { get; set; }
        [Preserve]
        public string Item3 { get; set; }
        [Preserve]
        public string Item4 { get; set; }
        [Preserve]
        public QuestAward() { }
    }
}
