/*
 * Defines the contract a projectile must meet: it is configured with placement, range, force,
 * spread, a damage curve, splash values and a hit callback, then flown with a hit.
 */
using System;
using System.Collections.Generic;
using Gamemaker.Patterns.Pool;
using DorriRo.Character.Avatars;
using DorriRo.Weapons;

using UnityEngine;

namespace Weapons.Fire
{
    public interface IBullet
    {
        /// <summary>
        /// The bullets list is optional and defaults to null.
        /// </summary>
        void SetConfiguration(Vector3 pos, Quaternion dir, float distance, float force, float scale, float spread,
            AnimationCurve damage, float splashRadius, float splashDamageMult, bool strafe, Action<IHit> hitCallback, List<IBullet> bullets = null);

        ObjectPool<IBullet> ParentPool { get; set; }
        
        void SetParent(Transform parent);

        void Fly(Hit ihit);
        
        void Dispose();
        
        void Destroy();
    }
}
