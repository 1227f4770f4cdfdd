/*
 * Serializable chance entry for an item in a category; itemId defaults to -1 and chance to 1.
 */
namespace MainPlayerData.Items
{
    using System;

    [Serializable]
    public class ItemChance
    {
        public string categoryId;
        public int itemId = -1;
        public float chance = 1f;
    }
}
