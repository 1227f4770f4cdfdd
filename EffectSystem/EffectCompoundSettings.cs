/*
 * Holds the arrays of simple, animator, animation, audio and particle settings that make up one
 * compound effect, and creates a CompoundEffect from itself.
 */
using System;
using UnityEngine;

namespace EffectSystem
{
    public class EffectCompoundSettings : MonoBehaviour, IEffectSettings, IDisposable
    {
        [SerializeField] private string name;

        public float lifeTime = 1f;

        public EffectSimpleSettings[] simpleData;
        public bool usedOnceTime;
        public bool useTargetAttach;
        public float delay;

        public EffectAnimatorSettings[] animatorData;
        public EffectAnimationSettings[] animsData;
        public EffectAudioSettings[] audioData;

        public EffectParticleSettings[] particleData;

        #region Implementation of IEffectSettings

        /// <summary>
        /// usedOnceTime doubles as the pooling switch: when it is true, EffectManager.CreateEffect
        /// builds a fresh effect on every call instead of taking one from a pool.
        /// </summary>
        public bool DontUsedPooling
        {
            get { return usedOnceTime; }
        }

        public string Name
        {
            get { return name; }
        }

        public bool UseTargetAttach
        {
            get { return useTargetAttach; }
        }

        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// Clears only the references to the per-type settings arrays; name, lifeTime, delay and
        /// the flags keep their values.
        /// </summary>
        public void Dispose()
        {
            simpleData = null;
            animatorData = null;
            animsData = null;
            audioData = null;
            particleData = null;
        }

        #endregion

        #region Implementation of IEffectSettings

        public IEffect CreateEffect()
        {
            return new CompoundEffect(this);
        }

        #endregion
    }
}
