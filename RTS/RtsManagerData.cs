using Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace RTS
{
    /// <summary>
    /// Registry keyed by hierarchy path; Init must run before any static lookup returns results.
    /// </summary>
    public class RtsManagerData : MonoBehaviour
    {
        // Словарь, в котором ключем, является путь к объекту по иерархии дерева GameObject-ов.
        // Значением - есть список компонентов, который прикреплены к этому объекту
        // Создаваться он должен в момент запуска приложения и в дальнейшем ничего в него добавляться не будет
        private Dictionary<string, List<IRtsItem>> rtsData = new Dictionary<string, List<IRtsItem>>();
        private static RtsManagerData me;

        public static RtsManagerData Instance
        {
            get
            {
                return me;
            }
        }

        /// <summary>
        /// Calling Init twice appends every component again under the same keys, duplicating list
        /// entries.
        /// </summary>
        public void Init()
        {
            // Set first, so Instance is non-null even before indexing ends.
            me = this;
            // перебираем все MonoBehaviour , которые висят на обьекте и всех его детях
            foreach (MonoBehaviour mono in gameObject.GetComponentsInChildren<MonoBehaviour>())
            {
                // если этот компонент не пустой
                if (mono != null)
                {
                    // то узнаем до него путь
                    string currentKey = CreateKey(mono.gameObject.transform);
                    // если ключа такого еще не було
                    if (!rtsData.ContainsKey(currentKey))
                    {
                        // то добавляем этот путь
                        rtsData.Add(currentKey, new List<IRtsItem>() { mono as IRtsItem });
                    }
                    else
                    {
                        // или просто добавляем этот компонент к существующему набору
                        rtsData[currentKey].Add(mono as IRtsItem);
                    }
                }
            }
        }


        // метод который собирает всю вложенность объекта в единую строку. которая и является ключем для быстрого поиска этого компонента
        // например ИГРА/UI/костыли/loading_panel/LOG/play_btn
        private string CreateKey(Transform tr)
        {
            // The root gets an empty key and is left out of every path, so keys start at its
            // children.
            if (tr.parent == null)
            {
                return "";
            }
            string name = tr.name;
            string parentName = CreateKey(tr.parent);
            if (string.IsNullOrEmpty(parentName))
            {
                // Direct children of the root have no leading slash, e.g. "Вещи" rather than
                // "/Вещи".
                return name;
            }
            else
            {
                // Siblings with equal names build equal keys and share one list.
                return parentName + "/" + name;
            }
        }

        // первый метод, это - метод поиска всего одного компонента
        // по описанию пути
        // например RtsManagerData.Find<IRtsUI>("ИГРА/Name")
        public static T Find<T>(string nameCategory) where T : class, IRtsItem
        {
            // Before Init, or on an unknown path, returns null instead of throwing.
            if (me == null)
            {
                return default(T);
            }
            if (!me.rtsData.ContainsKey(nameCategory))
            {
                return default(T);
            }
            // Returns the first component on that node castable to T; non-IRtsItem components are
            // stored as null and skipped.
            return me.rtsData[nameCategory].Find(item => (item as T) != null) as T;
        }

        /// <summary>
        /// Despite the name, returns matches on the node itself, not its children; null when the
        /// path is unknown.
        /// </summary>
        public static List<T> FindChilds<T>(string nameCategory) where T : class, IRtsItem
        {
            if (me == null)
            {
                return null;
            }
            if (!me.rtsData.ContainsKey(nameCategory))
            {
                return null;
            }
            return me.rtsData[nameCategory].Select(item => item as T).Where(item => item != null).ToList();
        }


        /// <summary>
        /// Scans the live hierarchy rather than the dictionary, so it sees objects added after
        /// Init.
        /// </summary>
        public static List<T> FindAllOfTypes<T>() where T : class, IRtsItem
        {
            List<T> results = new List<T>();
            if (me != null)
            {
                var items = me.GetComponentsInChildren<MonoBehaviour>();
                foreach (var item in items)
                {
                    if (item is T)
                    {
                        results.Add(item as T);
                    }
                }
            }
            return results;
        }


        /// <summary>
        /// Matches by bare object name, not path; throws if Init never ran because me is null.
        /// </summary>
        public static T FindNodeComponent<T>(string nodeName) where T : MonoBehaviour
        {
            return
                me.GetComponentsInChildren<T>().Where(c => c.gameObject.name == nodeName).FirstOrDefault();
        }

        public static T FindNode<T>(string nodeName) where T : MonoBehaviour, IRtsItem
        {
            return
                me.GetComponentsInChildren<T>().Where(c => c.gameObject.name == nodeName).FirstOrDefault();
        }

        /// <summary>
        /// Can return an empty array but never null, so callers' null checks do not catch a missing
        /// name.
        /// </summary>
        public static T[] FindNodeChilds<T>(string nodeName) where T : MonoBehaviour, IRtsItem
        {
            return
                me.GetComponentsInChildren<T>().Where(c => c.gameObject.name == nodeName).ToArray();
        }
    }
}
