/*
 * Provides the flame weapon for a source transform and keeps the last spawned Flame in a field, so
 * each spawn after the first reuses that flame instead of creating another. The first flame comes
 * from Create or from a pool shared through ObjectCollect under the model's name, and is parented
 * to the source in both cases. Reuse restarts the flame with StartForce when it is idle, or only
 * calls Setup while it is still active, which stops its pending hide and release from running.
 */
using Gamemaker.Misc;
using Helpers;
using SpawnSystem;
using System;
using UnityEngine;

namespace Battleships.Cannons
{
    public class SourceFlame : ISourceWeapon, IDisposable
    {
        #region Incpector
        [Serializable]
        public class SourceFlameData : SourceSpawnData
        {
            public bool useSource = false;
            public GameObject model;
            public bool pooling = false;
            [CopyDeep]
            public Flame.FlameData flameData;
        }
        #endregion
        private Transform transform;
        private SourceFlameData data;
        private BulletPool<Flame> pool;
        private Flame flame;
        public SourceFlame(GameObject sourceModel, SourceFlameData data)
        {
            this.transform = sourceModel.GetComponent<Transform>();
            this.data = data;
            if (data.pooling)
            {
                // Pools are keyed by data.model.name, so sources with the same flame prefab share
                // one pool of flames.
                pool = ObjectCollect.Get(x => x is BulletPool<Flame> && (x as BulletPool<Flame>).ID == data.model.name) as BulletPool<Flame>;
                if (pool == null)
                {
                    pool = new BulletPool<Flame>(data.model.name, () => Create(), 40);
                    ObjectCollect.Registry(pool);
                    Debug.Log("CreatePool");

                }
            }
        }
        public void Dispose()
        {
            transform = null;
            data = null;
            pool = null;
        }
        public void Destroy()
        {
            pool?.Clear((x) => (x as Flame)?.Destroy());
            ObjectCollect.Unregistry(pool);
        }
        public T Spawn<T>(bool force = true) where T : class
        {
            return Spawn(force) as T;
        }
        public Flame Spawn(bool force = true)
        {
            // Once a flame exists, force is ignored: an active flame is refreshed by Setup and an
            // idle one is fired again from the source.
            if (flame != null)
            {
                if (flame.IsActive)
                {
                    flame.Setup(transform.position, transform.position + this.transform.forward);
                }
                else
                {
                    // Flame does not use the power argument, so 0 is passed.
                    flame.StartForce(transform.position, transform.position + this.transform.forward, 0);
                }
                return flame;
            }
            else if (!data.pooling)
            {
                flame = Create();
                if (force)
                {
                    flame.SetParent(transform);
                    flame.StartForce(transform.position, transform.position + this.transform.forward, 0);
                }
                else
                {
                    flame.SetParent(transform);
                    flame.Setup(transform.position, transform.position + this.transform.forward);
                }
                return flame;
            }
            else
            {
                // The pooled flame becomes the kept flame, so later spawns reuse it rather than
                // drawing from the pool again.
                flame = pool.GetObject() as Flame;
                if (force)
                {
                    flame.SetParent(transform);
                    flame.StartForce(transform.position, transform.position + this.transform.forward, 0);
                }
                else
                {
                    flame.SetParent(transform);
                    flame.Setup(transform.position, transform.position + this.transform.forward);
                }
                return flame;
            }

        }
        public void Force(ICannonBullet bullet)
        {
            ((Flame)bullet).SetParent(null);
            // The flame is detached from the source before being fired, so its render no longer
            // moves with the source.
            bullet.StartForce(transform.position, transform.position + this.transform.forward, 0);
        }
        private Flame Create()
        {
            var position = this.transform.position;
            FlameRender prefab = new FlameRender(data.model);
            prefab.Transform.position = position;
            var ball = new Flame(prefab, data.flameData);
            return ball;
        }
    }

}
