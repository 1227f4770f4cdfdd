/*
 * An object pool of contact effects that keeps each effect under a shared root transform and links
 * it back to the pool so it can release itself.
 */
using Gamemaker.Patterns.Pool;
using Helpers;
using UnityEngine;

namespace WeaponSystem.Surface
{
    public class SurfacesContactEffectPool : ObjectPool<SurfacesContactEffect>
    {
        public readonly Transform root = null;

        public SurfacesContactEffectPool(Transform root, GameObject effectPrefab, int maxEffects, int defaultInstance)
            : base(new SurfacesContactEffectCreator(effectPrefab, root), maxEffects, defaultInstance)
        {
            this.root = root;
        }

        public void Destroy()
        {
        }

        /// <summary>
        /// Hides the base method with new, so calls made through an ObjectPool reference skip the
        /// parentPool and parent setup.
        /// </summary>
        public new SurfacesContactEffect GetObject()
        {
            SurfacesContactEffect effect = base.GetObject();
            if (effect != null)
            {
                effect.parentPool = this;
                effect.SetParent(this.root);
            }
            return effect;
        }

        public void Release(SurfacesContactEffect effect)
        {
            effect.SetParent(this.root);
            base.Release(effect);
        }
    }
}
