/*
 * Models one fired bomb with its tuning data and a BombRender for the visible model. On explosion
 * it takes every registered IParts object within data.radius and sends each an ImpactData through
 * its ReceiveImpact component, one object per frame, then raises onRelease and plays a detonation
 * sound. Move is a coroutine that steps the bomb along a gravity-bent path and raycasts ahead at
 * intervals to find what it will hit. It ends on impact or once flight passes maxDistanceFly. When
 * onRelease has subscribers, the bomb is hidden and its flight state reset instead of being
 * destroyed.
 */
using Gamemaker.Misc;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Gamemaker;
using Battleships.Cannons;
using static Gamemaker.Misc.ReceiveImpact;

namespace Battleships.Bombs
{
    /// <summary>
    /// Each bomb carries the id of whoever fired it, and the explosion copies that id into every
    /// ImpactData as idEntityDamager.
    /// </summary>
    public class Bomb : IDisposable
    {
        protected BombData data;
        protected BombRender render;

        public int IDSource { get; set; }
        /// <summary>
        /// Runs ExplosionUpdate. Destroy stops it, while the release paths only pause it.
        /// </summary>
        private TaskManager.Task explosionTask;

        /// <summary>
        /// Leaves data and render null, so Setup, StartExplosion and Move need them assigned before
        /// they are called.
        /// </summary>
        public Bomb() { }

        public Bomb(int idSource, BombRender render, BombData data)
        {
            IDSource = idSource;

            this.data = data;
            this.render = render;
        }

        /// <summary>
        /// Only drops references. It neither stops the task nor destroys the model, so call Destroy
        /// first when the bomb must also leave the scene.
        /// </summary>
        public void Dispose()
        {
            data = null;
            render = null;
            explosionTask = null;
        }

        /// <summary>
        /// Stops the explosion coroutine before the render goes, because ExplosionUpdate keeps
        /// reading render.Transform between frames.
        /// </summary>
        public void Destroy()
        {
            explosionTask?.Stop();
            explosionTask = null;
            render?.Destroy();
        }

        /// <summary>
        /// Only shows the model. The position and direction arguments are not applied here.
        /// </summary>
        public void Setup(Vector3 pos, Vector3 directionPoint)
        {
            render.Show();
        }

        public void StartForce(Vector3 pos, Vector3 directionPoint, float startPowerForce)
        {
            render.Show();
        }

        /// <summary>
        /// The explosion effect plays at once, but the damage lands after the 0.2 second wait
        /// inside ExplosionUpdate.
        /// </summary>
        public void StartExplosion()
        {
            render.ShowExplosion();

            explosionTask = new TaskManager.Task(ExplosionUpdate());
        }

        protected virtual IEnumerator ExplosionUpdate()
        {
            // Every ship in range gets the same speed and a damage equal to the bomb's mass,
            // whatever its distance.
            int speed = 15;
            float damage = data.mass;

            List<object> ships = ObjectCollect.Gets((x) => x is IParts);
            // Targets are chosen before the delay, so objects entering the radius during the 0.2
            // seconds are not hit. Each IParts object is cast to ITransform, so collected objects
            // must implement both.
            List<object> radiusDamageShips = ships.FindAll(x => Vector3.Distance(((ITransform)x).Transform.position, render.Transform.position) < data.radius);

            yield return new WaitForSeconds(0.2f);
            foreach (object s in radiusDamageShips)
            {
                var ts = (s as ITransform);
                ReceiveImpact obstacleImpact = ts.Transform.gameObject.GetComponentInChildren<ReceiveImpact>();
                // The direction runs from the bomb to the ship. The collision normal is its
                // reverse, and the hit point is the ship's origin rather than a surface point.
                Vector3 dir = ts.Transform.position - render.Transform.position;
                obstacleImpact?.onImpact(new ImpactData()
                {
                    idEntityDamager = IDSource,
                    direction = dir,
                    mass = damage,
                    materialObject1 = data.material,
                    normalWorldCollision = -dir,
                    pointWorldCollision = ts.Transform.position,
                    speed = speed
                });
                // Spreads the impacts over frames, one ship per frame.
                yield return null;
            }

            // With a listener, the bomb is hidden and the task paused so the object can be reused.
            // Without one, the bomb stays visible and nothing is destroyed here.
            if (onRelease != null)
            {
                onRelease();
                render.Hide();
                explosionTask?.Pause();
            }

            yield return null;
            AudioController.Play("ship_detonation");
        }

        /// <summary>
        /// Moves the bomb each frame by GetOffset. Every timeIntervalRaycast seconds it re-aims the
        /// model along the predicted path and casts a ray ahead to find the point where it will
        /// hit.
        /// </summary>
        protected virtual IEnumerator Move(float startPowerForce)
        {
            Vector3 pos = render.Transform.position;
            Vector3 dir = render.Transform.forward;
            Vector3 move = dir.normalized;
            // Starts above any normal interval so the first frame raycasts immediately: with the
            // default 0.1, 10 >= 0.1.
            float timeLastRaycast = 10f;
            float distFly = 0;

            RaycastHit hitInfo = new RaycastHit();
            ReceiveImpact obstacleImpact = null;
            // Flight length at which the bomb stops. It is shortened to the hit distance once a
            // ReceiveImpact is found.
            float distanceDestroy = data.maxDistanceFly;

            while (true)
            {
                if (timeLastRaycast >= data.timeIntervalRaycast)
                {
                    timeLastRaycast = 0f;

                    // Predicts 1.5 intervals ahead so the ray reaches past where the next check
                    // begins. With the default 0.1 s interval it looks 0.15 s of flight ahead.
                    Vector3 nextPoint = pos + GetOffset(dir, data.timeIntervalRaycast * 1.5f, startPowerForce, distFly);
                    Vector3 newDir = nextPoint - pos;
                    render.Transform.LookAt(nextPoint);
                    dir = render.Transform.forward;

                    Ray ray = new Ray(pos, newDir);
                    // The ray has unlimited length and no layer mask. Any hit replaces the
                    // previous target, even one without ReceiveImpact, while a miss keeps the last
                    // target and hitInfo.
                    if (Physics.Raycast(ray, out RaycastHit newHit))
                    {
                        hitInfo = newHit;
                        obstacleImpact = hitInfo.collider.gameObject.GetComponent<ReceiveImpact>();
                    }
                    // Converts the hit into a total flight distance. For example, 40 flown plus 12
                    // to the hit point gives 52, and the bomb triggers once distFly reaches 52.
                    if (obstacleImpact) distanceDestroy = distFly + (hitInfo.point - pos).magnitude;
                }

                // The per-frame step scales by Time.deltaTime, so power is a speed in units per
                // second along dir.
                move = GetOffset(dir, Time.deltaTime, startPowerForce, distFly);

                pos += move;
                distFly += move.magnitude;
                timeLastRaycast += Time.deltaTime;

                render.MoveTo(pos);

                if (obstacleImpact && distanceDestroy <= distFly)
                {
                    // Recovers speed per second from this frame's step: a 0.5 unit step at a
                    // deltaTime of 0.02 gives 25.
                    float speed = move.magnitude * (1 / Time.deltaTime);
                    // Damage varies by ±10% around mass. A mass of 100 yields a value between 90
                    // and 110.
                    float damage = UnityEngine.Random.Range(data.mass - data.mass * 0.1f, data.mass + data.mass * 0.1f);
                    obstacleImpact?.onImpact(new ImpactData()
                    {
                        direction = dir,
                        mass = damage,
                        materialObject1 = data.material,
                        normalWorldCollision = hitInfo.normal,
                        pointWorldCollision = hitInfo.point,
                        speed = speed
                    });
                    // With a listener, the bomb is recycled. After one frame, its flight state is
                    // re-read from the render's current transform, so anything that moved the
                    // model during that frame sets the new start point and heading.
                    if (onRelease != null)
                    {
                        onRelease();
                        render.Hide();
                        explosionTask?.Pause();

                        yield return null;

                        pos = render.Transform.position;
                        dir = render.Transform.forward;
                        timeLastRaycast = 10f;
                        distFly = 0;

                        hitInfo = new RaycastHit();
                        obstacleImpact = null;
                        distanceDestroy = data.maxDistanceFly;

                        continue;
                    }
                    else Destroy();

                    yield break;
                }

                // The flight ended without a hit. It gets the same recycle-or-destroy handling as
                // an impact.
                if (distFly > data.maxDistanceFly)
                {
                    if (onRelease != null)
                    {
                        onRelease();
                        render.Hide();
                        explosionTask?.Pause();

                        yield return null;

                        pos = render.Transform.position;
                        dir = render.Transform.forward;
                        timeLastRaycast = 10f;
                        distFly = 0;

                        hitInfo = new RaycastHit();
                        obstacleImpact = null;
                        distanceDestroy = data.maxDistanceFly;

                        continue;
                    }
                    else Destroy();

                    yield break;
                }

                yield return null;
            }
        }

        /// <summary>
        /// Displacement for timeSec seconds is dir * power * timeSec plus gravity scaled by
        /// curveGravity, sampled at the distance flown. For example, dir forward, power 20, timeSec
        /// 0.1 and a curve value of 0 give 2 units forward.
        /// </summary>
        private Vector3 GetOffset(Vector3 dir, float timeSec, float power, float distFly)
        {
            Vector3 retP = dir * timeSec * power;
            retP += data.gravity * data.curveGravity.Evaluate(distFly) * timeSec;

            return retP;
        }

        /// <summary>
        /// Called when the bomb has reached its maximum distance, or if it has hit an object, as well as in the form of an explosion
        /// </summary>
        public event Action onRelease;

        public void SetParent(Transform parent)
        {
            render.Transform.SetParent(parent);
        }

        /// <summary>
        /// Serialized tuning values. mass serves both as impact mass and as explosion damage.
        /// curveGravity is evaluated against distance flown, not time.
        /// </summary>
        [Serializable]
        public class BombData
        {
            public float mass;
            public float radius;
            public float maxDistanceFly;

            public string material;

            public Vector3 gravity = new Vector3(0, 1, 0);
            public AnimationCurve curveGravity;
            /// <summary>
            /// Seconds between the look-ahead raycasts in Move.
            /// </summary>
            public float timeIntervalRaycast = 0.1f;
        }
    }
}
