/*
 * Stores a backpack's personal items in a private list and finds or removes them by
 * personalItemId. Items returns that same list through ICollection, so callers can change it
 * directly. The id and listItems strings are kept alongside, but no method here reads or writes
 * them.
 */
using System;
using System.Collections.Generic;
using Common.Data.Items;

namespace Common.Data.Backpacks
{
    [Serializable]
    public class BackpackInfo
    {
        public string id;
        public string listItems;

        private List<ItemPersonalInfo> items = new List<ItemPersonalInfo>();
        public ICollection<ItemPersonalInfo> Items
        {
            get { return items; }
        }

        public BackpackInfo()
        {
        }

        public BackpackInfo(ICollection<ItemPersonalInfo> data)
        {
            // AddRange copies the references from data into the list, and a null data throws.
            items.AddRange(data);
        }

        public void Add(ItemPersonalInfo item)
        {
            items.Add(item);
        }

        public void Remove(int personalItemId)
        {
            // Only the first item with a matching id is removed. An id with no match is ignored.
            int index = items.FindIndex(item => item.personalItemId == personalItemId);
            if (index != -1)
            {
                items.RemoveAt(index);
            }
        }

        public ItemPersonalInfo Find(int personalItemId)
        {
            // Returns null when no item has this personalItemId.
            return items.Find(item => item.personalItemId == personalItemId);
        }
    }
}
