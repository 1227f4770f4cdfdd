/*
 * Component form of effect settings whose Name is its GameObject's name.
 */
using System;
using RTS;
using UnityEngine;

namespace EffectSystem
{
    public class EffectSettingsComponent : MonoBehaviour, IEffectSettings, IRtsItem
    {
        [FieldCommentAttribute(Name = "Префаб")] public GameObject prefab;
        [FieldCommentAttribute(Name = "Вкл. в иерархию цели")] public bool useTargetAttach;

        #region Implementation of IEffectSettings

        public string Name
        {
            get { return gameObject.name; }
        }

        /// <summary>
        /// Returns null, so an EffectCreator built from this component produces no effect and a
        /// pool built on it hands out nothing usable.
        /// </summary>
        public IEffect CreateEffect()
        {
            return null;
        }

        public bool UseTargetAttach
        {
            get { return useTargetAttach; }
        }

        public bool DontUsedPooling { get; private set; }

        #endregion
    }
}
