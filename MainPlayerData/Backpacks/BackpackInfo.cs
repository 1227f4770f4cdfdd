namespace MainPlayerData.Backpacks
{
    using System.Collections.Generic;
    using MainPlayerData.Items;

    /// <summary> Рюкзак игрока </summary>
    public class BackpackInfo
    {
        public string id;
        public string listItems;

        /// <summary> Возвращает список предметов игрока </summary>
        public ICollection<ItemPersonalInfo> Items
        {
            get { return items; }
        }
        
        private List<ItemPersonalInfo> items = new List<ItemPersonalInfo>();
        
        /// <summary> Конструктор по умолчанию </summary>
        public BackpackInfo()
        {
        }
        
        /// <summary> Конструктор с данными </summary>
        /// <param name="data">Идентификаторы предметов с рюкзака игрока</param>
        public BackpackInfo(ICollection<ItemPersonalInfo> data)
        {
            items.AddRange(data);
        }

        /// <summary> Добавляет предмет в список имеющихся у игрока </summary>
        /// <param name="item">Предмет</param>
        public void Add(ItemPersonalInfo item)
        {
            items.Add(item);
        }

        /// <summary> Удаляет переносимый предмет не зависимо от типа </summary>
        public void Remove(int personalItemId)
        {
            int index = items.FindIndex((item) =>
                                        {
                                            return (item.ItemPersonalInfoID == personalItemId);
                                        });

            if (index != -1)
            { items.RemoveAt(index); }
        }

        /// <summary> Ищет предмет с заданным идентификатором </summary>
        public ItemPersonalInfo Find(int personalItemId)
        {
            return items.Find((item) =>
                              {
                                  return (item.ItemPersonalInfoID == personalItemId);
                              });
        }
    }
}
