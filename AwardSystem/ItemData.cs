/*
 * Holds one item record as string properties, with a public parameterless constructor.
 */
using StorageSystem;

namespace AwardSystem
{
    public class ItemData
    {
        [Preserve]
        public string ItemDataID { get; set; }
        [Preserve]
        public string TypeItem { get; set; }
        /// <summary>
        /// Stored as text, not a number.
        /// </summary>
        [Preserve]
        public string Amount { get; set; }
        [Preserve]
        public ItemData() { }
    }
}
