using UnityEngine;

namespace RTS
{
    // КЛАСС ДЛЯ ХРАННИЯ ЛЮБЫХ ДАННЫХ РТС
    public class EntityDataRts : MonoBehaviour, IRtsItem
    {

        /// <summary>
        /// Compared with the requested kind identifier by the storage lookups; the first match in
        /// hierarchy order wins.
        /// </summary>
        public string kindID;
        /// <summary>
        /// The private setter means nothing outside this class assigns it, so these read as their
        /// defaults unless overridden.
        /// </summary>
        public virtual object Data { get; private set; }
        public virtual GameObject Prefab { get; private set; }
    }
}
