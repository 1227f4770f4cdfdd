/*
 * Implements IStorage over the EntityDataRts components found under RtsManagerData, returning
 * their data, prefabs or components. The constructor sets up that manager if no instance exists
 * yet, so that path-keyed lookups have an index. The other lookups search the manager's children
 * by GameObject name.
 */
using Helpers;
using RTS;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RTS
{
public class StorageRTS : IStorage {
    public StorageRTS()
    {
        if(RtsManagerData.Instance == null)
        {
            // Init also stores the found manager as the shared instance.
            Object.FindObjectOfType<RtsManagerData>().Init();
        }
    }

    public object Data(string entityKindID)
    {
        // Only components on the object at exactly this path are seen; null means the path is not
        // a key.
        List<EntityDataRts> entityDataRts = RtsManagerData.FindChilds<EntityDataRts>("Вещи/Мир");
        if(entityDataRts == null)
        {
            Debug.LogWarning("Componnet EntityDataRts not found in RTS!");
            return null;
        }
        // Matches kindID exactly, and the first match wins.
        EntityDataRts itemRts = entityDataRts.Find(item => item.kindID == entityKindID);
        if(itemRts == null)
        {
            Debug.LogWarning("Dont fond item in RTS. item = " + entityKindID);
            return null;
        }
        return itemRts.Data as object;
    }

    public GameObject Prefab(string entityKindID, string categoryName = "Мир")
    {
        // Matches any node with this name under the manager and returns an empty array when none
        // match, so a miss shows up in the kindID check below.
        EntityDataRts[] entityDataRts = RtsManagerData.FindNodeChilds<EntityDataRts>(categoryName);
        if(entityDataRts == null)
        {
            Debug.LogWarning("Componnet EntityDataRts not found in RTS! " + categoryName);
            return null;
        }
        EntityDataRts itemRts = entityDataRts.ToList().Find(item => item.kindID == entityKindID);
        if(itemRts == null)
        {
            Debug.LogWarning("Dont fond item in RTS. item = " + entityKindID);
            return null;
        }
        return itemRts.Prefab;
    }

    public T Load<T>(string entityKindID, string categoryName = "Вещи/Мир") where T : MonoBehaviour
    {
        // A null from Prefab makes this call throw.
        return Prefab(entityKindID, categoryName).GetComponent<T>();
    }

    /// <summary>
    /// Возвращает первый компонент данного префаба
    /// </summary>
    /// <typeparam name="T">Тип получаемого компонента</typeparam>
    /// <param name="key">Имя префаба</param>
    /// <returns>Первый компонент префаба, null если не нашло такого имени</returns>
    public T Load<T>(string key) where T : MonoBehaviour
    {
        // Returns the first T on any node named key, or null.
        return RtsManagerData.FindNodeComponent<T>(key);
    }

    public T LoadData<T>(string categoryName) where T : MonoBehaviour, IRtsItem
    {
        // Same name lookup, limited to types that are also IRtsItem.
        return RtsManagerData.FindNode<T>(categoryName);
    }
}
}
