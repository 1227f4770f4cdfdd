/*
 * Steers a ship to follow the nearest friendly ship ahead of it in its lane, or back to a home z
 * position when there is none. It moves nothing itself and only reports a speed and a target
 * through onMove and onStop. Activate starts an Update coroutine on a TaskManager Task, and
 * Deactivate and Destroy stop it. Ahead means larger z for Side.First and smaller z for the other
 * side. A lane is a band of distanceToSideViewShip on either side of the view point's x.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TaskManager;
using UnityEngine;

namespace Battleships.Ships
{
    public class DogBehaviour : IDisposable
    {
        /// <summary>
        /// Receives a speed and a target position; Update calls it and onStop without a null check,
        /// so both must be set before Activate.
        /// </summary>
        public Action<float, Vector3> onMove;
        public Action              onStop;
        
        private Transform          owner;
        private Vector3 homePosition;
        private DogBehaviourData   data;
        private Players.ViewBattlefield     view;
        private Modes.Side         side;
        private Transform          viewPoint;

        /// <summary>
        /// The id of this ship, used to exclude it from the list of friends it can follow.
        /// </summary>
        private int id;
        private Task      update;
        
        [Serializable]
        public class DogBehaviourData
        {
            public float distanceToSideViewShip;
            public float distanceStop;
            public float speedBackToHome;
        }

        public DogBehaviour(int idSource, Transform viewPoint, DogBehaviourData data, Modes.Side side)
        {
            this.id        = idSource;
            this.data      = data;
            this.view      = new Players.ViewBattlefield();
            this.side      = side;
            this.viewPoint = viewPoint;
        }
        /// <summary>
        /// Clears references only; it does not stop a running update task, which Destroy or
        /// Deactivate do.
        /// </summary>
        public void Dispose()
        {
            onMove    = null;
            onStop    = null;
            owner     = null;
            data      = null;
            view      = null;
            viewPoint = null;
            update    = null;
        }

        public void Destroy()
        {
            update?.Stop();
        }

        /// <summary>
        /// Side and home position are stored before the coroutine starts because every pass of
        /// Update reads them.
        /// </summary>
        public void Activate(Modes.Side side, Vector3 homePosition)
        {
            this.side = side;
            this.homePosition = homePosition;
            update = new Task(Update(), true);
        }
        public void Deactivate()
        {
            update?.Stop();
        }


        private IEnumerator Update()
        {
            while(true)
            {
                // Ships whose Transform is null are dropped here so the position filters below can
                // read every remaining Transform.
                List<IShip> friends = view.Ships(side)
                                          .Where(x=>x.ID != id && x.Transform != null).ToList();
             
                // A missing view point ends the coroutine after one frame instead of looping
                // forever.
                if (viewPoint == null)
                {
                    yield return null;
                    break;
                }

                if (side == Modes.Side.First)
                {
                    friends = friends.FindAll(x => viewPoint.position.z < x.Transform.position.z);
                }
                else
                {
                    friends =  friends.FindAll(x => viewPoint.position.z > x.Transform.position.z);
                }
                
                // Keeps only ships in the same lane, for example within 3 units of x when
                // distanceToSideViewShip is 3.
                friends = friends.FindAll(x => Mathf.Abs(x.Transform.position.x - viewPoint.position.x) <
                                               data.distanceToSideViewShip);  
                
                // Nearest first, so the followed ship is the closest candidate in 3D distance.
                friends = friends.OrderBy(x => Vector3.Distance(x.Transform.position, viewPoint.position)).ToList();


                if (friends.Count > 0)
                {
                    owner = friends.First().Transform;
                    IShip ownerShip = friends.First();

                    // Holds the leader's z from the previous tick so the leader's speed can be
                    // estimated from how far it moved.
                    float deltaDist = owner.position.z;
                    float speed     = 0;
                    while (owner != null && viewPoint != null && ownerShip.IsDie == false)
                    {
                        float dist      = Vector3.Distance(owner.position, viewPoint.position);
                       
                        // Under distanceStop the ship stops. Up to 1.3 times that distance it is
                        // asked to move at twice the leader's z change per 0.5 s tick. Farther
                        // away onMove gets speed 0. With distanceStop 4, a distance of 3 stops, 5
                        // moves, and 6 sends 0.
                        if (dist < data.distanceStop)
                        {
                            onStop();
                        }
                        else if(dist < data.distanceStop*1.3f)
                        {
                            // If the leader moved 0.6 in z since the last tick, onMove receives
                            // 1.2.
                            speed = Mathf.Abs((deltaDist - owner.position.z));
                            onMove(speed*2, owner.position);
                        }
                        else
                        {
                            onMove(0, owner.position);
                        }
                        
                        // When the leader drifts out of the lane, following ends and the outer
                        // loop picks a new leader or heads home.
                        if (Mathf.Abs(owner.position.x - viewPoint.position.x) > data.distanceToSideViewShip)
                        {
                            owner = null;
                            break;
                        }
                        
                        deltaDist = owner.position.z;
                        yield return new WaitForSeconds(0.5f);
                    }
                }
                else
                {
                    // Only z is compared, so the ship counts as home once it is within 0.5 of
                    // homePosition.z whatever its x.
                    if (Mathf.Abs(homePosition.z - viewPoint.position.z) < 0.5f)
                    {
                        onStop();
                    }
                    else
                    {
                        onMove(data.speedBackToHome, homePosition);
                    }
                    // With no leader the next search happens after 2 seconds rather than every
                    // frame.
                    yield return new WaitForSeconds(2);
                    
                }
                
                yield return null;
            }
            
            
        }

    }
    
}
