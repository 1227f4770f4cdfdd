/*
 * Drives a ship's transform to a target point in three chained coroutine phases: turn toward it,
 * accelerate and travel, then ease off near the end. Enable starts the chain from Rotate. Rotate
 * starts Move once aligned, and Move starts Inertion once close, each replacing the Task field it
 * owns. EngineSteamRender provides the moved transform and plays the engine effects while the ship
 * is under way.
 */
using System;
using DG.Tweening;
using TaskManager;
using System.Collections;
using UnityEngine;

namespace Battleships.Ships
{
    public class Engine
    {
        /// <summary>
        /// Vector from the ship to the last target given to Enable, used by Rotate as the heading
        /// to reach.
        /// </summary>
        public Vector3 NextDirection { get; private set; }
        
        private EngineData   data;
        private Vector3      moveTo;
        private EngineSteamRender     render;
        private Task         rotation;
        private Task         move;
        private Task         inertion;
        [Serializable]
        public class EngineData
        {
            public float speedMove;
            public float speedRotate;
        }
        
        public Engine(GameObject model, EngineData data)
        {
            this.data = data;
            render    = new EngineSteamRender(model);
        }
        
        public void Destroy()
        {
            Disable();
            render.Destroy();
        }
        
        /// <summary>
        /// Any earlier phase is stopped so a new target always restarts from rotation.
        /// </summary>
        public void Enable(Vector3 pos)
        {
            moveTo        = pos;
            NextDirection = pos - render.Transform.position;
            rotation?.Stop();  
            move?.Stop();
            inertion?.Stop();

            rotation = new Task(Rotate(), true);
        }
        
        public float Speed { get;  set; }

        /// <summary>
        /// Never reset between targets, so a new move starts from whatever speed the previous one
        /// left.
        /// </summary>
        private float speedCurrent = 0;
        
        /// <summary>
        /// The fields are cleared after stopping, so a later Enable starts fresh task objects.
        /// </summary>
        public void Disable()
        {
            rotation?.Stop();  
            move?.Pause();
            inertion?.Stop();

            render.Disable();

            rotation = null;   
            move     = null;
            inertion = null;
        }

        /// <summary>
        /// Turns at speedRotate degrees per second toward NextDirection, checked before each step
        /// so Move starts in the frame alignment is reached.
        /// </summary>
        private IEnumerator Rotate()
        {
            while (true)
            {
                // Once within 0.1 degrees the turn counts as done and travel begins.
                if (Mathf.Abs(Vector3.Angle(NextDirection.normalized, render.Transform.forward)) < 0.1f)
                {
                    move = new Task(Move(), true);
                    
                    yield break;
                }
                
                if (render.Transform != null && NextDirection != Vector3.zero)
                {
                    render.Transform.rotation = Quaternion.RotateTowards(render.Transform.rotation,
                                                                                    Quaternion.LookRotation(NextDirection),
                                                                                    data.speedRotate*Time.deltaTime);
                }
                yield return null;
            }
        }
        private IEnumerator Move()
        {
            while (true)
            {
                if (Mathf.Abs(Vector3.Distance(render.Transform.position, moveTo)) > 0.15f)
                {
                    // A non-zero Speed overrides the configured speedMove.
                    float speed = Speed == 0 ? data.speedMove : Speed;
                    
                    // Speeds up by twice the target speed per second, capped at that speed and
                    // never below 0.04; with speed 5 and 0.02 s frames it gains 0.2 a frame and is
                    // at full speed after 25 frames.
                    speedCurrent             =  Mathf.Max(Mathf.Min(speed,speedCurrent +(speed*2)* Time.deltaTime), 0.04f);
                    render.Enable();
                }
                else
                {
                    // Within 0.15 units the remaining distance is covered by Inertion with the
                    // effects switched off.
                    inertion = new Task(Inertion(), true);
                    
                    render.Disable();
                    yield break;
                }
                
                render.Transform.position = Vector3.MoveTowards(render.Transform.position, moveTo, speedCurrent * Time.deltaTime);
                
                yield return null;
            }
            
            
        }
        
        /// <summary>
        /// Covers the last stretch while slowing by 1.4 times the target speed per second, stopping
        /// within 0.05 units of moveTo.
        /// </summary>
        private IEnumerator Inertion()
        {
            while (true)
            {
                if (Mathf.Abs(Vector3.Distance(render.Transform.position, moveTo)) < 0.05f)
                {
                    yield break;
                }
                
                float speed = Speed == 0 ? data.speedMove : Speed;

                // The 0.04 floor keeps the ship creeping forward so it still reaches the 0.05 stop
                // radius.
                speedCurrent =  Mathf.Max(Mathf.Min(speed,speedCurrent - (speed*1.4f)* Time.deltaTime), 0.04f);
                render.Transform.position = Vector3.MoveTowards(render.Transform.position, moveTo, speedCurrent * Time.deltaTime);
                yield return null;
            }
            
           
           
            
        }
        
    }
}
