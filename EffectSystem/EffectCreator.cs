/*
 * Factory handed to an effect pool: each Create asks the settings for a new effect and, when the
 * effect has a Root transform, parents it under the transform given at construction. A null effect
 * is passed back unchanged.
 */
using Gamemaker.Patterns.Pool;
using UnityEngine;

namespace EffectSystem
{
    public class EffectCreator : ICreation<IEffect>
    {
        private IEffectSettings settings;
        private Transform parent;

        public EffectCreator(IEffectSettings settings, Transform parent)
        {
            this.settings = settings;
            this.parent = parent;
        }

        public IEffect Create()
        {
            var effect = settings.CreateEffect();

            if ((effect != null) && (effect.Root != null))
            {
                effect.Root.parent = parent;
            }

            return effect;
        }
    }
}
