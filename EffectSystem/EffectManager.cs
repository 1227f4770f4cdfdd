/*
 * Keeps one EffectPool per settings object, all parenting their effects under a shared PoolEffects
 * root, and hands out effects from these pools. An effect taken from a pool is hooked to
 * OnEffectReleased, so releasing it sends it back through ReleaseEffect, which removes the hook
 * and returns it to its pool. Settings with DontUsedPooling bypass the pools and get a new,
 * unhooked effect on each call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EffectSystem
{
    public class EffectManager : IEffectManager
    {
        private Transform root;
        private IEffectSettings[] predefinedEffectsSettings;
        /// <summary>
        /// Keyed by the settings instance; the settings classes in this document do not override
        /// Equals, so two settings objects with the same Name get separate pools.
        /// </summary>
        private Dictionary<IEffectSettings, EffectPool> effectPools = new Dictionary<IEffectSettings, EffectPool>();

        public EffectManager(IEffectSettings[] predefinedEffectsSettings)
        {
            root = new GameObject("PoolEffects").transform;
            this.predefinedEffectsSettings = predefinedEffectsSettings;
        }

        public void Destroy()
        {
            // Destroying the root GameObject also destroys every pooled effect object parented
            // under it.
            if (root != null) Object.Destroy(root.gameObject);
        }

        public IEffect CreateEffect(IEffectSettings settings)
        {
            EffectPool pool = null;

            if (settings.DontUsedPooling)
            {
                return settings.CreateEffect();
            }

            // An unknown settings object is registered and the call repeats once, now reaching
            // this branch; if the pool returns null, CreateEffect returns null.
            if (effectPools.TryGetValue(settings, out pool))
            {
                var effect = pool.GetObject();

                if (effect != null)
                {
                    effect.onReleased += OnEffectReleased;
                    return effect;
                }
            }
            else
            {
                RegisterEffect(settings);
                return CreateEffect(settings);
            }

            return null;
        }

        public void RegisterEffect(IEffectSettings effectSettings)
        {
            if (!effectPools.ContainsKey(effectSettings))
            {
                // Passed as maxEffects 100 and defaultEffects 15, with root as the parent of the
                // pooled effect objects.
                EffectPool pool = new EffectPool(root, effectSettings, 100, 15);
                effectPools.Add(effectSettings, pool);
            }
        }

        public void ReleaseEffect(IEffect effect)
        {
            EffectPool pool = null;

            if (effectPools.TryGetValue(effect.Settings, out pool))
            {
                effect.onReleased -= OnEffectReleased;
                pool.Release(effect);
            }
        }

        /// <summary>
        /// Linear search by Name that returns the first match, or null when none matches.
        /// </summary>
        public IEffectSettings FindPredefinedEffect(string name)
        {
            for (int i = 0; i < predefinedEffectsSettings.Length; i++)
            {
                if (predefinedEffectsSettings[i].Name == name)
                {
                    return predefinedEffectsSettings[i];
                }
            }

            return null;
        }

        private void OnEffectReleased(IEffect effect)
        {
            ReleaseEffect(effect);
        }
    }
}
