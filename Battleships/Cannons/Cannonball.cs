/*
 * A projectile that flies along a gravity-bent path inside a coroutine task. It raycasts ahead at
 * fixed intervals to find an object carrying ReceiveImpact. On reaching the hit distance it sends
 * impact data with a randomised mass; past maxDistanceFly it ends the flight. If onRelease has a
 * listener, the ball is hidden, its task is paused and its flight state reset, so StartForce can
 * relaunch it later. Without a listener the ball destroys itself. Setup only places and shows the
 * ball; StartForce places it and starts or resumes the flight.
 */
using Gamemaker.Misc;
using Gamemaker.Patterns.Pool;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using UniRx;
using UnityEngine;

namespace Battleships.Cannons
{
    public class Cannonball : ICannonBullet
    {
        protected CannonballData data;
        protected CannonballRender render;
        /// <summary>
        /// Created on the first StartForce. Later launches unpause this same coroutine instead of
        /// starting a new one.
        /// </summary>
        private TaskManager.Task moveTask = null;
        private float powerForce;

        public int IDSource { get; private set; }

        public Cannonball()
        {

        }

        public Cannonball(CannonballRender ball, CannonballData data)
        {
            this.data = data;
            render = ball;
        }

        /// <summary>
        /// Dispose drops references without stopping the task, whereas Destroy stops the task and
        /// destroys the render object.
        /// </summary>
        public void Dispose()
        {
            moveTask = null;
            render = null;
            data = null;
            onRelease = null;
        }

        public void Destroy()
        {
            moveTask?.Stop();
            moveTask = null;
            render?.Destroy();
            render = null;
            data = null;
        }

        public event Action onRelease;
        #region Function

        public void Setup(int IDSource, Vector3 pos, Vector3 directionPoint)
        {
            this.IDSource = IDSource;
           
            render.SetState(pos, directionPoint);
            render.Show();
        }

        public void StartForce(Vector3 pos, Vector3 directionPoint, float startPowerForce)
        {
            
            render.SetState(pos, directionPoint);
            render.Show();
            // Stored because the coroutine's own startPowerForce argument is fixed when it is
            // created. A resumed flight reloads the latest power from this field.
            powerForce = startPowerForce;

            if(moveTask == null)
                moveTask = new TaskManager.Task(Move(startPowerForce), true);
            else
                moveTask.Unpause();
        }

        protected virtual IEnumerator Move(float startPowerForce)
        {
            Vector3 pos = render.Transform.position;
            Vector3 dir = render.Transform.forward;
         

            Vector3 move = dir.normalized;

            // Starts above any normal interval so the very first frame raycasts at once.
            float timeLastRaycast = 10f;
            float distFly = 0;
            RaycastHit hitInfo = new RaycastHit();
            ReceiveImpact obstacleImpact = null;
            float distanceDestroy = data.maxDistanceFly;
            while (true)
            {
                if (timeLastRaycast >= data.timeIntervalRaycast)
                {
                    timeLastRaycast = 0;
                    // Predicts the point reached after 1.5 raycast intervals; with an interval of
                    // 0.1 s that is 0.15 s of travel. The ray then reaches 1.4 times that far, so
                    // each check covers more than the gap until the next one.
                    Vector3 nextPoint = pos + GetOffset(dir, data.timeIntervalRaycast * 1.5f, startPowerForce, distFly);
                    Vector3 newDir = nextPoint - pos;
                    
                    render.Transform.LookAt(nextPoint);
                    dir = render.Transform.forward;


                    Ray ray = new Ray(pos, newDir * 1.4f);

                    // Only the first hit that carries ReceiveImpact is kept. distanceDestroy
                    // becomes the distance flown so far plus the distance to the hit point; after
                    // 20 units flown with a hit 3 units ahead, impact fires once distFly reaches
                    // 23. A hit without ReceiveImpact leaves obstacleImpact null, so the next
                    // checks keep searching.
                    if (obstacleImpact == null && Physics.Raycast(ray,out hitInfo, newDir.magnitude * 1.4f))
                    {
                        obstacleImpact = hitInfo.collider.gameObject.GetComponent<ReceiveImpact>();
                        if (obstacleImpact)
                            distanceDestroy = distFly + (hitInfo.point - pos).magnitude;
                    }
                }
                move = GetOffset(dir, Time.deltaTime, startPowerForce, distFly);
                pos += move;
                distFly += move.magnitude;
                timeLastRaycast += Time.deltaTime;
                render.MoveTo(pos);

                if(obstacleImpact && distanceDestroy <= distFly)
                {
                    // Speed is the frame's step divided by its duration; a 0.5 unit step in 0.02 s
                    // gives 25 units per second.
                    float speed = move.magnitude * (1 / Time.deltaTime); 
                    // The mass sent as damage varies by ±10%; a mass of 20 gives a value between
                    // 18 and 22.
                    float damage = UnityEngine.Random.Range(data.mass - (data.mass * 0.1f), data.mass + (data.mass * 0.1f));
                    obstacleImpact?.onImpact.Invoke(new ReceiveImpact.ImpactData() { idEntityDamager = IDSource, direction = dir, mass = (damage), materialObject1 = data.material, normalWorldCollision = hitInfo.normal, pointWorldCollision = hitInfo.point, speed = speed });
                    if (onRelease != null)
                    {
                        onRelease();
                        render.Hide();
                        moveTask?.Pause();
                        // The coroutine waits here while paused. StartForce sets the render's new
                        // position and facing before unpausing, which is why pos and dir are read
                        // back from the transform afterwards.
                        yield return null;
                        startPowerForce = powerForce;
                        pos = render.Transform.position;
                        dir = render.Transform.forward;
                        timeLastRaycast = 10f;
                        distFly = 0;
                        hitInfo = new RaycastHit();
                        obstacleImpact = null;
                        distanceDestroy = data.maxDistanceFly;
                        continue;
                    }
                    Destroy();
                    yield break;
                }

                // The same release-or-destroy handling applies when the range runs out without any
                // hit.
                if(distFly > data.maxDistanceFly)
                {
                    if (onRelease != null)
                    {
                        onRelease();
                        render.Hide();
                        moveTask?.Pause();
                        yield return null;
                        startPowerForce = powerForce;
                        pos = render.Transform.position;
                        dir = render.Transform.forward;
                        timeLastRaycast = 10f;
                        distFly = 0;
                        hitInfo = new RaycastHit();
                        obstacleImpact = null;
                        distanceDestroy = data.maxDistanceFly;
                        continue;
                    }
                    Destroy();
                    yield break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// The step is power × time along dir plus gravity scaled by the curve at the distance
        /// flown. For example, dir (0, 0, 1), time 0.1, power 30, gravity (0, 1, 0) and a curve
        /// value of -2 give (0, -0.2, 3).
        /// </summary>
        private Vector3 GetOffset(Vector3 dir, float timeSec, float power, float distFly)
        {
            Vector3 offset = dir * timeSec * power;
            offset += data.gravity * data.curveGravity.Evaluate(distFly) * timeSec;
            return offset;
        }

        public void SetParent(Transform parent)
        {
            render.Transform.SetParent(parent);
        }
        #endregion Function

        #region Class

        [Serializable]
        public class CannonballData
        {
            public float mass;
            /// <summary>
            /// Used both as the range limit and as the reset value of distanceDestroy.
            /// </summary>
            public float maxDistanceFly;
            public Vector3 gravity = new Vector3(0, 1, 0);
            public string material;
            public AnimationCurve curveGravity;
            public float timeIntervalRaycast = 0.1f;
        }
        #endregion
    }
}
