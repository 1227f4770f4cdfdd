/*
 * Pooled visual hit effects. The creator instantiates a hidden copy of a prefab under a root
 * transform. CastEffect shows it at a point or under a parent, and after LifeTime seconds a timer
 * hides it and hands it back to its pool. An effect must come from
 * SurfacesContactEffectPool.GetObject, which sets parentPool, before it is cast, because Release
 * uses that pool.
 */
using Gamemaker.Patterns.Pool;
using Helpers;
using UnityEngine;

namespace WeaponSystem.Surface
{
    public class SurfacesContactEffectCreator : ICreation<SurfacesContactEffect>
    {
        private GameObject prefab;
        private Transform root;

        public SurfacesContactEffectCreator(GameObject prefab, Transform root)
        {
            this.prefab = prefab;
            this.root = root;
        }

        public SurfacesContactEffect Create()
        {
            SurfacesContactEffect effect = new SurfacesContactEffect(prefab);
            effect.SetParent(root);
            return effect;
        }
    }

    public class SurfacesContactEffect : System.IDisposable
    {
        private GameObject effect = null;
        public SurfacesContactEffectPool parentPool = null;
        /// <summary>
        /// The seconds an effect stays visible per cast; it is 3 unless changed through LifeTime.
        /// </summary>
        private float lifeTime = 3.0f;

        public SurfacesContactEffect(GameObject prefab)
        {
            effect = GameObject.Instantiate(prefab) as GameObject;
            VisibleEffect(false);
        }

        public GameObject EffectGameObject { get { return this.effect; } }
        public float LifeTime { get { return this.lifeTime; } set { this.lifeTime = value; } }

        #region Helpers

        public void SetParent(Transform parent)
        {
            if (effect != null)
            {
                effect.transform.parent = parent;
            }
        }

        public void CastEffect(Transform parent)
        {
            // Reparenting first means the local reset in VisibleEffect puts the effect at the
            // parent's origin.
            SetParent(parent);
            VisibleEffect(true);
            Timer.In(this.lifeTime, Release);
        }

        public void CastEffect(Vector3 pos, Quaternion rot)
        {
            VisibleEffect(true);

            if (effect != null)
            {
                // The world pose is set after VisibleEffect, because that call zeroes the local
                // position and rotation.
                effect.transform.position = pos;
                effect.transform.rotation = rot;
            }

            Timer.In(this.lifeTime, Release);
        }

        private void VisibleEffect(bool enable)
        {
            if (effect == null)
                return;

            effect.transform.localPosition = Vector3.zero;
            effect.transform.localRotation = Quaternion.identity;

            effect.SetActive(enable);

            if (enable)
            {
                ParticleSystem ps = effect.GetComponent<ParticleSystem>();
                if (ps != null)
                {
                    // Plays the system on every show, so reused effects play again.
                    ps.Play();
                }
                else
                {
                    // A fallback for objects that use the older ParticleEmitter component.
                    ParticleEmitter pe = effect.GetComponent<ParticleEmitter>();
                    if (pe != null)
                    {
                        pe.Emit();
                    }
                }
            }
        }

        private void Release()
        {
            this.VisibleEffect(false);
            // Hidden before returning to the pool, so a reused effect starts out invisible.
            this.parentPool.Release(this);
        }

        #endregion


        /// <summary>
        /// Has no body; the instantiated object is not destroyed here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
