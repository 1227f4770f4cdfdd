/*
 * Implements a flame shot that deals damage by raycast rather than by flying. StartForce places
 * and shows the render and starts a Damage task; after 0.2 s it casts one ray along the render's
 * forward up to maxDistanceFly, applies randomized damage to the nearest hit object with a
 * ReceiveImpact, and arms a 1.5 s timer that hides the particles and raises onRelease. Calling
 * Setup or StartForce before the timer fires sets lifeFire again, which makes the timer skip the
 * hide and the release.
 */
using Gamemaker.Misc;
using Gamemaker.Patterns.Pool;
using Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Battleships.Cannons
{
    public class Flame : ICannonBullet, IDisposable, IPoolObject
    {
        protected FlameData data;
        protected FlameRender render;
        protected TaskManager.Task task;
        [Serializable]
        public class FlameData
        {
            public float damage;
            public float maxDistanceFly;
            public string material;
        }
        public Flame()
        {

        }
        public Flame(FlameRender ball, FlameData data)
        {
            this.data = data;
            render = ball;
        }
        public void Dispose()
        {

        }
        public void Destroy()
        {
            render?.Destroy();
            // Stopping the task and cancelling the timer keeps a pending hide or release from
            // running after destruction.
            task?.Stop();
            IsActive = false;
            timer?.Cancel();

        }
        public bool IsActive { get; private set; }
        private bool lifeFire = true;
        public void Setup(Vector3 pos, Vector3 directionPoint)
        {
            lifeFire = true;
        }
        public void StartForce(Vector3 pos, Vector3 directionPoint, float startPowerForce)
        {
            lifeFire = true;
            render.SetState(pos, directionPoint);
            render.Show();
            IsActive = true;
            task = new TaskManager.Task(Damage(pos));
        }
        private Timer timer;
        private IEnumerator Damage(Vector3 pos)
        {
            yield return new WaitForSeconds(0.2f);
            lifeFire = true;
            // The body has no yield and ends by clearing lifeFire, so each Damage run casts
            // exactly once.
            while (lifeFire)
            {
                pos = render.Transform.position;
                var dir = render.Transform.forward;
                RaycastHit hitInfo = default(RaycastHit);
                var nextPoint = pos + dir * data.maxDistanceFly;
                var newDir = nextPoint - pos;
                Ray ray = new Ray(pos, newDir);

                ReceiveImpact obstacleImpact = null;
                Debug.DrawRay(ray.origin, ray.direction);
                var obstacles = Physics.RaycastAll(ray, data.maxDistanceFly, LayerMask.GetMask("Default"));
                // Hits are sorted by distance so the loop takes the nearest collider that has a
                // ReceiveImpact; if none has one, obstacleImpact stays null and no damage is sent.
                Array.Sort(obstacles, (a, b) => a.distance.CompareTo(b.distance));
                if (obstacles.Length > 0)
                {
                    foreach (var item in obstacles)
                    {
                        obstacleImpact = item.collider.gameObject.GetComponent<ReceiveImpact>();
                        hitInfo = item;
                        if (obstacleImpact)
                            break;

                    }
                }
                if (obstacleImpact)
                {
                    // Damage varies by up to ten percent either way: a damage of 20 gives a value
                    // between 18 and 22, passed as mass in the impact data.
                    var damage = UnityEngine.Random.Range(data.damage - (data.damage * 0.1f), data.damage + (data.damage * 0.1f));
                    obstacleImpact?.onImpact.Invoke(new ReceiveImpact.ImpactData()
                    {
                        direction = dir,
                        mass = damage,
                        materialObject1 = data.material,
                        normalWorldCollision = hitInfo.normal,
                        pointWorldCollision = hitInfo.point,
                        speed = 0
                    });
                }
                lifeFire = false;
                // The release callback fires only if it had a subscriber when the shot ran; either
                // way the render is hidden after 1.5 s unless the flame was restarted.
                if (onRelease != null)
                {
                    timer = Timer.In(1.5f, () =>
                    {
                        if (!lifeFire)
                        {
                            render.Hide();
                            onRelease();
                        }

                    });
                }
                else
                {
                    timer = Timer.In(1.5f, () =>
                    {
                        if (!lifeFire)
                        {
                            render.Hide();

                        }

                    });
                }
            }
            IsActive = false;
        }
        public event Action onRelease;
        public void SetParent(Transform parent)
        {
            render.Transform.SetParent(parent);
        }
    }
}
