/*
 * Watches three fixed world directions from a capturer's transform. While anything belonging to
 * another side is seen, it repeatedly launches pooled disaster objects from that point toward the
 * hit position. A ViewRays instance supplies the hits, a TaskManager coroutine polls them every
 * intervalDisaster seconds, and a CacherObjects pool builds Disaster instances from modelDisaster.
 * onStartCapture and onFinishCapture are raised by the coroutine only when it switches the
 * IsCapturing state on or off. Activate must run before any capturing happens, and Destroy stops
 * the coroutine, destroys every pooled disaster and then the view.
 */
using Battleships.Disasters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TaskManager;
using UnityEngine;

namespace Battleships.Ships
{
    public class CapturerColony
    {
        private CapturerColonyData data;
        private Transform viewPoint;
        private ViewRays view;

        private Modes.Side captureSide;
        private Gamemaker.Misc.CacherObjects<Disaster> disasterPool;
        private Task task;
        private Action onStartCapture;
        private Action onFinishCapture;
        /// <summary>
        /// Built once from intervalDisaster and yielded on every pass of Capturing, so the loop
        /// allocates no new wait object per tick.
        /// </summary>
        private WaitForSeconds intervalCapturing;
        
        /// <summary>
        /// Inspector settings: view range and the parts the view looks for, plus what each spawned
        /// disaster is made from and how often one is launched.
        /// </summary>
        [Serializable]
        public class CapturerColonyData
        {
            public float distanceView;
            public List<string> viewParts;
            public Disaster.DisasterData disasterData;
            public GameObject modelDisaster;
            public float intervalDisaster = 2f;
        }
        
        /// <summary>
        /// rootCapturer's transform is the origin of both the view rays and every disaster, and
        /// captureSide is the side this colony counts as its own.
        /// </summary>
        public CapturerColony(GameObject rootCapturer, CapturerColonyData data, Modes.Side captureSide, Action onStartCapture, Action onFinishCapture)
        {
            this.captureSide = captureSide;
            this.data = data;
            
            this.viewPoint = rootCapturer.GetComponent<Transform>();
            
            this.intervalCapturing = new WaitForSeconds(data.intervalDisaster);
            this.onStartCapture = onStartCapture;
            this.onFinishCapture = onFinishCapture;

            // The view's callback does nothing; Capturing reads view.Objects on its own schedule
            // instead.
            view = new ViewRays(GetViewRays().ToArray(), this.data.viewParts, (x) => { });
            disasterPool = new Gamemaker.Misc.CacherObjects<Disaster>(() => { return CreateDisaster();}, 30, 0);

        }
        public void Destroy()
        {
            Deactivate();

            // Each cached disaster is destroyed before the pool reference is dropped, so a second
            // Destroy call skips this step through the null check.
            disasterPool?.Clear(x => x?.Destroy());
            disasterPool = null;
            
            view.Destroy();
        }

        /// <summary>
        /// Builds one ViewPoint per direction, each anchored to viewPoint with an offset of length
        /// distanceView.
        /// </summary>
        private List<ViewPoint> GetViewRays()
        {
            // The directions are world axes and do not follow the capturer's rotation; the third
            // ray points along +z for either side.
            Ray rayR = new Ray(viewPoint.position, Vector3.right * data.distanceView);
            Ray rayL = new Ray(viewPoint.position, Vector3.left * data.distanceView);
            Ray rayC = new Ray(viewPoint.position, Vector3.forward * data.distanceView);

            Ray[] rays = {rayR, rayL, rayC};

            List<ViewPoint> viewPoints = new List<ViewPoint>();

            foreach (Ray ray in rays)
            {
                // Unity's Ray normalizes its direction, so with distanceView 10 the offsets come
                // out as (10,0,0), (-10,0,0) and (0,0,10).
                viewPoints.Add(new ViewPoint(viewPoint, ray.direction*data.distanceView));
            }
            return viewPoints;
        }

        #region Control capturing

        /// <summary>
        /// Set by the Capturing loop and compared against its previous value so the start and
        /// finish callbacks fire once per change.
        /// </summary>
        public bool IsCapturing { get; set; }
        
        /// <summary>
        /// Deactivate runs first so that calling Activate twice does not leave an older Capturing
        /// coroutine running alongside the new one.
        /// </summary>
        public void Activate()
        {
            Deactivate();
            
            view.Activate();
            
            task = new Task(Capturing(), true);
        }
        public void Deactivate()
        {
            view?.Deactivate();
            
            task?.Stop();
        }
        private IEnumerator Capturing()
        {
            while (true)
            {
                // Takes the first hit whose part owner implements ISide and reports a side other
                // than captureSide; owners that do not implement ISide are never targets.
                Resulthit CapturingEntity = view.Objects.FirstOrDefault(x => x.hitPart.Owner is Modes.ISide && !(((Modes.ISide) x.hitPart.Owner).Side == captureSide));
                
                if (CapturingEntity != null)
                {
                    // Only the change from not capturing to capturing raises onStartCapture, while
                    // a disaster is launched on every tick that sees an enemy.
                    if (IsCapturing == false)
                    {
                        onStartCapture?.Invoke();
                    }
                        
                    IsCapturing = true;
                        
                    SpawnDisaster(viewPoint.position, CapturingEntity.hitInfo.point);
                }
                else
                {
                    // Likewise onFinishCapture is raised only on the tick where the enemy
                    // disappears after a capturing period.
                    if (IsCapturing == true)
                    {
                        onFinishCapture?.Invoke();
                    }
                        
                    IsCapturing = false;
                }
                
                yield return intervalCapturing;
            }
        }
        
        #endregion

        #region disaster spawning


        
        /// <summary>
        /// Takes a disaster from the pool, places it at startPos and moves it to endPos,
        /// deactivating it on arrival.
        /// </summary>
        public void SpawnDisaster(Vector3 startPos, Vector3 endPos)
        {
            Disaster disaster = disasterPool.GetObject();
            
            disaster.Activate(startPos);
            disaster.MoveTo(endPos, () =>
            {
                disaster.Deactivate();
            });
        }
        /// <summary>
        /// Factory for the pool: every disaster gets its own instantiated model, wrapped in a
        /// DisasterRender, and carries this colony's captureSide.
        /// </summary>
        private Disaster CreateDisaster()
        {
            var instance = GameObject.Instantiate(data.modelDisaster);
            DisasterRender render = new DisasterRender(instance);
            Disaster disaster = new Disaster(render, data.disasterData, captureSide);
          
            return disaster;
        }
        
        #endregion
        
        #region Calculates

        private bool CanCapture(object entity)
        {
            if (entity==this)
            {
                return false;
            }
            
            Modes.ISide side = entity as Modes.ISide;
            
            return entity != null
                                     && Vector3.Distance(viewPoint.position, NearColonyPos(entity as ISpace)) < data.distanceView
                                     && side != null
                                     && ((Modes.ISide)entity).Side == captureSide;
        }

        /// <summary>
        /// Ищем ближайшую точку противника
        /// </summary>
        private Vector3 NearColonyPos(ISpace enemy)
        {
            Dest.Math.Ray3Box3Intr res;
            Dest.Math.Ray3 raycapr = new Dest.Math.Ray3(viewPoint.position, Vector3.right*data.distanceView);
            Dest.Math.Ray3 raycapl = new Dest.Math.Ray3(viewPoint.position, Vector3.left*data.distanceView);
            Dest.Math.Ray3 raycapv = new Dest.Math.Ray3(viewPoint.position, Vector3.forward*data.distanceView);

            if (captureSide == Modes.Side.Second)
            {
                raycapv = new Dest.Math.Ray3(viewPoint.position, -Vector3.forward*data.distanceView);
            }


            Dest.Math.Ray3[] rays = { raycapr, raycapl, raycapv };
            Dest.Math.Box3 box3 = enemy.Dimensions; 
            
            foreach (var ray in rays)
            {
                var temp = ray;
                
                if (Dest.Math.Intersection.FindRay3Box3(ref temp, ref box3, out res))
                {
                    if (res.Quantity > 0)
                    {
                        return res.Point0;
                    }
                }
            }
            
            return Vector3.one*9000;
        }
        
        #endregion
    }
}
