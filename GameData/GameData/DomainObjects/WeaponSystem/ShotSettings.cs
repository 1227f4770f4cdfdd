/*
 * Holds a spread value for a shot, tied to a fire mode name that is set at construction.
 */
using System;
using UnityEngine;

namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class ShotSettings
    {
        #region SerializeFields

        /// <summary>
        /// Serialized but hidden from the Inspector, so the Inspector cannot edit it; code sets it
        /// through the constructor.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private string fireMode;

        #endregion

        #region .ctor

        public ShotSettings(string fireMode)
        {
            this.fireMode = fireMode;
        }

        #endregion

        [FieldComment(Name = "Разброс")]
        public float spread;
    }
}
