/*
 * Pool of effects whose creator parents each new effect under the pool root. Release returns an
 * effect to the base pool, then parents it back under root, or destroys it when the root has been
 * destroyed.
 */
using Gamemaker.Patterns.Pool;
using UnityEngine;

namespace EffectSystem
{
    public class EffectPool : ObjectPool<IEffect>
    {
        private Transform root;

        public EffectPool(Transform root, IEffectSettings effectSettings, int maxEffects,
            int defaultEffects) : base(new EffectCreator(effectSettings, root), maxEffects, defaultEffects)
        {
            this.root = root;
        }

        public void Destroy()
        {
        }

        public IEffect GetObject()
        {
            return base.GetObject();
        }

        public void Release(IEffect effect)
        {
            base.Release(effect);

            // A destroyed root Transform compares equal to null in Unity, so effects released
            // after EffectManager.Destroy are destroyed rather than reparented.
            if (root == null)
            {
                effect.Destroy();
            }
            else
            {
                if (effect.Root != null)
                {
                    effect.Root.parent = root;
                }
            }
        }
    }
}
