/*
 * Contracts for cannon parts: a poolable, disposable bullet launched from a position toward a
 * point with a starting force, an object that exposes its part list, a weapon source that spawns
 * and launches bullets, and a view area activated over named parts with a pass callback.
 */
using System;
using System.Collections.Generic;
using Gamemaker.Misc;
using Gamemaker.Patterns.Pool;
using UnityEngine;

namespace Battleships.Cannons
{
    public interface ICannonBullet : IDisposable, IPoolObject
    {
        void StartForce(Vector3 pos, Vector3 directionPoint, float startPowerForce);
    }

    public interface IParts
    {
        List<PartObject> Parts { get; }
    }

    public interface ISourceWeapon : IDisposable
    {
        void Destroy();
        T Spawn<T>(bool force = true) where T : class;
        void Force(ICannonBullet bullet);
    }

    public interface IViewArea
    {
        List<PartObject> PartObjects { get; }
        void Activate(List<string> parts, Func<object, bool> onSpecialPass);
        void Deactivate();
    }
}
