/*
 * Serializable category identifier with a chance value that defaults to 1.
 */
namespace MainPlayerData.Items
{
    using System;

    [Serializable]
    public class ItemChanceCategory
    {
        public string categoryId;
        public float chance = 1f;
    }
}
