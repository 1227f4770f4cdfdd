using Common.Data.Characters;
using UnityEngine;

namespace Common.Data.Weapons
{
    /// <summary>
    /// Информация о попадании
    /// </summary>
    [System.Serializable]
    public class HitInfo
    {
        /// <summary>
        /// Hit is assumed direct unless directHit is cleared.
        /// </summary>
        public string id;
        /// <summary>
        /// Стартова точка
        /// </summary>
        public Vector3 sourcePoint;
        /// <summary>
        /// Конечная точка
        /// </summary>
        public Vector3 hitPoint;
        /// <summary>
        /// Направление из стартовой точки
        /// </summary>
        public Vector3 sourceDir;
        /// <summary>
        /// Прямое попадание
        /// </summary>
        public bool directHit = true;
        /// <summary>
        /// Время попадания
        /// </summary>
        public double targetTimeStamp;
        /// <summary>
        /// Часть тела, во которую попали
        /// </summary>
        public BodyPart bodyPart;
        /// <summary>
        /// Время выстрела
        /// </summary>
        public float shotTime;
        /// <summary>
        /// Слот стреляющего оружия
        /// </summary>
        public byte weaponSlot = 0;
    }
}
