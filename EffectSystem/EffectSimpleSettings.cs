/*
 * Serializable settings read by SimpleEffect, holding a prefab or anchor for the effect object,
 * placement flags, a lifetime and a delay.
 */
using System;
using UnityEngine;

namespace EffectSystem
{
    [Serializable]
    public class EffectSimpleSettings : IEffectSettings
    {
        [SerializeField] private string name;

        public GameObject prefab;
        public Transform anchor;
        public bool useOnlyAnchorPosAndRot;
        public bool detach;
        public float lifeTime;
        public float delay;
        public bool useTargetAttach;

        /// <summary>
        /// Makes SimpleEffect instantiate the prefab only when executed and destroy it on release;
        /// pooling still applies, because DontUsedPooling is never assigned and stays false.
        /// </summary>
        public bool usedOnceTime;

        #region Implementation of IEffectSettings

        public string Name
        {
            get { return name; }
        }

        public IEffect CreateEffect()
        {
            return new SimpleEffect(this);
        }

        public bool UseTargetAttach
        {
            get { return useTargetAttach; }
        }

        public bool DontUsedPooling { get; private set; }

        #endregion
    }
}
