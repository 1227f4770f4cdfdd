/*
 * Wraps the pool base class for bullet objects, passing the creator, instance limit and default
 * count straight to it. Only the third constructor records a pool identifier, so ID stays null for
 * pools built the other two ways.
 */
using Gamemaker.Misc;
using Gamemaker.Patterns.Pool;
using System;
using UnityEngine;

namespace Battleships.Cannons
{
    public class BulletPool<T> : CacherObjects<IPoolObject>
        where T : class, ICannonBullet
    {
        public string ID { get;private set; }



        public BulletPool(Func<IPoolObject> creator) : base(creator)
        {
           
        }

        public BulletPool(Func<IPoolObject> creator, int maxInstances, int defaultInstance = 0) : base(creator, maxInstances, defaultInstance)
        {
            
        }

        public BulletPool(string idPool, Func<IPoolObject> creator, int maxInstances, int defaultInstance = 0) : base(creator, maxInstances, defaultInstance)
        {
            ID = idPool;
        }
    }
}
