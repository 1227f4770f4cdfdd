/*
 * Spawns cannonballs from a source transform, either by creating a new Cannonball and render each
 * time or by taking one from a pool shared through ObjectCollect under data.id. A spawn either
 * launches the ball at once with startForce along the source's forward, or sets it up and parents
 * it to the source so it rides along until Force detaches and launches it. Destroy empties the
 * pool, destroying each ball, and unregisters it.
 */
using Gamemaker.Misc;
using Helpers;
using SpawnSystem;
using System;
using UnityEngine;

namespace Battleships.Cannons
{
    public class SourceCannonball : ISourceWeapon, IDisposable
    {
        [Serializable]
        public class SourceCannonballData : SourceSpawnData
        {
            public string id;
            public GameObject cannonballModel;
            public float startForce;
            public bool viewShell;
            public bool pooling;
            [CopyDeep]
            public Cannonball.CannonballData cannonballData;
            public bool useSource = true;
        }
        private Transform transform;
        private SourceCannonballData data;
        private readonly BulletPool<Cannonball> pool;
        private int idSource;

        public SourceCannonball(int idSource, GameObject sourceModel, SourceCannonballData data)
        {
            transform = sourceModel.GetComponent<Transform>();
            this.idSource = idSource;

            this.data = data;
            if (data.pooling)
            {
                // Sources with the same id share one pool: the first source creates and registers
                // it with Create as its factory, and later ones find it here.
                pool = ObjectCollect.Get(x => x is BulletPool<Cannonball> && (x as BulletPool<Cannonball>).ID == data.id) as BulletPool<Cannonball>;
                if (pool == null)
                {
                    pool = new BulletPool<Cannonball>(data.id, () => Create(), 40);
                    ObjectCollect.Registry(pool);
                    Debug.Log("CreatePool");

                }
            }
        }
        public void Dispose()
        {
            transform = null;
            data = null;
        }
        public void Destroy()
        {
            pool?.Clear((x) => (x as Cannonball)?.Destroy());

            ObjectCollect.Unregistry(pool);
        }
        public T Spawn<T>(bool force = true) where T : class
        {
            return Spawn(force) as T;
        }
        public Cannonball Spawn(bool force = true)
        {

            if (!data.pooling)
            {
                Cannonball bullet = Create();
                if (force)
                {
                    // The launch point is one unit ahead along forward, so the flight direction
                    // matches where the source faces.
                    bullet.StartForce(transform.position, transform.position + this.transform.forward, data.startForce);
                }
                else
                {
                    bullet.Setup(idSource, transform.position, transform.position + this.transform.forward);
                    // Parenting keeps an unlaunched ball at the source while the source moves.
                    bullet.SetParent(transform);
                }
                return bullet;
            }
            else
            {
                Cannonball bullet = pool.GetObject() as Cannonball;
                // When the pool yields nothing or the source transform is gone, the result is
                // returned as is, possibly null, without being set up.
                if (bullet != null && transform != null)
                {
                    if (force)
                    {
                        bullet.StartForce(transform.position, transform.position + this.transform.forward, data.startForce);
                    }
                    else
                    {
                        bullet.Setup(idSource, transform.position, transform.position + this.transform.forward);
                        bullet.SetParent(transform);
                    }

                }
                return bullet;
            }


        }
        public void Force(ICannonBullet bullet)
        {
            // Null input is ignored; otherwise the ball is unparented before launch so it no
            // longer follows the source.
            if (bullet == null)
                return;
            ((Cannonball)bullet)?.SetParent(null);
            bullet.StartForce(transform.position, transform.position + transform.forward, data.startForce);
        }
        private Cannonball Create()
        {
            // Each new ball gets its own render, placed at the source's current position.
            var position = this.transform.position;
            CannonballRender prefab = new CannonballRender(data.cannonballModel);
            prefab.Transform.position = position;
            var ball = new Cannonball(prefab, data.cannonballData);
            return ball;
        }
    }
}
