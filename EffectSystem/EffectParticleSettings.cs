/*
 * Serializable settings for a particle effect, holding an optional prefab, an anchor that is used
 * as the effect object when there is no prefab or otherwise as an attach target, a lifetime and a
 * delay; CreateEffect builds a new EffectParticle.
 */
using System;
using UnityEngine;

namespace EffectSystem
{
    [Serializable]
    public class EffectParticleSettings : IEffectSettings
    {
        [SerializeField] private string name;

        public GameObject prefab;
        public Transform anchor;
        public float lifeTime;
        public float delay;
        public bool useTargetAttach;

        #region Implementation of IEffectSettings

        public string Name
        {
            get { return name; }
        }

        public IEffect CreateEffect()
        {
            return new EffectParticle(this);
        }

        public bool UseTargetAttach
        {
            get { return useTargetAttach; }
        }

        /// <summary>
        /// Nothing in the class assigns it, so it stays false and these effects are pooled.
        /// </summary>
        public bool DontUsedPooling { get; private set; }

        #endregion
    }
}
