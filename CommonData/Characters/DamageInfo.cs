using System;
using UnityEngine;

namespace Common.Data.Characters
{
    /// <summary>
    /// Класс для передачи информации об уроне между RTS объектами и level-скриптами.
    /// Присутствует в системе как временный объект, вне игры не сохранается.
    /// </summary>
    [Serializable]
    public class DamageInfo
    {
        /// <summary>
        /// Plain transport fields with no checks; any value, including negative damage, is carried
        /// as is.
        /// </summary>
        public float damage;
        public string playerID;
        public bool killed;
        public bool withFlag;
        public bool critical;
        public Vector3 shootPosition;
        public BodyPart bodyPart;
    }
}
