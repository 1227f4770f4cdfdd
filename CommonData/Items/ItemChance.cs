/*
 * Serializable drop entry holding a category id, an item id that defaults to -1, and a chance that
 * defaults to 1.
 */
using System;
using UnityEngine;

namespace Common.Data.Items
{
    [Serializable]
    public class ItemChance
    {
        public string categoryId;
        public int itemId = -1;
        public float chance = 1.0f;
    }
}
