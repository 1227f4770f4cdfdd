/*
 * Keeps a static, process-wide list of UI elements that register and unregister themselves,
 * notifies subscribers of each change, and lets code look elements up by tag.
 */
using System;
using System.Collections.Generic;

namespace UISystem {
    
    public class UIElementsPool {

        public static bool integrationTest;

        static List<UIElementBaseInfo> collection = new List<UIElementBaseInfo>();

        public static event Action<UIElementBaseInfo> onRegistry;
        public static event Action<UIElementBaseInfo> onUnregistry;

        public static void Registry(UIElementBaseInfo obj) {

            // There is no duplicate check, so registering twice adds two entries.
            collection.Add(obj);
            onRegistry?.Invoke(obj);
        }

        public static void Unregistry(UIElementBaseInfo obj) {

            collection.Remove(obj);
            onUnregistry?.Invoke(obj);
        }

        public static T Get<T>(string tag) where T : UIElementBaseInfo {

            // Returns the first match; the result is null if none matches or its type is not T.
            return collection.Find(x => x.tag == tag)as T;
        }

        public static List<T> Gets<T>(string tag) where T : UIElementBaseInfo {

            // Elements with the tag but of another type become null entries rather than being
            // filtered out.
            return collection.FindAll(x => x.tag == tag).ConvertAll(x => x as T);
        }

        public static void Clear() {

            collection.Clear();
            // Clearing also drops every subscriber.
            onRegistry = null;
            onUnregistry = null;
        }
    }
}
