/*
 * Serializable settings for an audio effect, holding a sound name, an optional anchor, a start
 * delay and a lifetime; CreateEffect builds a new EffectAudio from this instance.
 */
using System;
using UnityEngine;

namespace EffectSystem
{
    [Serializable]
    public class EffectAudioSettings : IEffectSettings
    {
        [SerializeField] private string name;

        public Transform anchor;
        public string nameItemSound;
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
            return new EffectAudio(this);
        }

        public bool UseTargetAttach
        {
            get { return useTargetAttach; }
        }

        /// <summary>
        /// Nothing in the class assigns this property, so it stays false and EffectManager routes
        /// these effects through a pool.
        /// </summary>
        public bool DontUsedPooling { get; private set; }

        #endregion
    }
}
