/*
 * Builds a ship from a model GameObject and runs its lifecycle. The constructor wires health,
 * child parts, impact handlers, engine, navigator, captain and repairer. Health changes drive the
 * render and death: at zero the ship deactivates, plays its death, then either hands itself to an
 * onRelease listener or destroys itself. The captain's onMove sets engine speed and starts the
 * navigator, and the navigator's onResult turns the engine on or off. Activate runs the spawn
 * sequence only from state None, before the captain and repairer start. Dispose only drops
 * references, while Destroy tears the components down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Battleships.Cannons;
using Battleships.Modes;
using DG.Tweening;
using Gamemaker;
using Gamemaker.Misc;
using Gamemaker.Patterns.Pool;
using Helpers;
using UniRx;
using UnityEngine;

namespace Battleships.Ships
{
    public class ShipRemtokSmall : IShip, ISide, IParts, ITag, IPoolObject, IDestroy, ITransform, IBaseControl, IDisposable
    {
        /// <summary>
        /// Configuration handed to the components in the constructor; fireData is read only when
        /// the first flame impact creates the Fire.
        /// </summary>
        [Serializable]
        public class ShipRemtokSmallData
        {
            [CopyDeep]
            public Engine.EngineData engineData; 
            
            [CopyDeep]
            public Steer.SteerData steerData;
            
            [CopyDeep]
            public Repairer.RepairData repairData;

            [CopyDeep]
            public Health.HealthData healthData;

            [CopyDeep]
            public DogBehaviour.DogBehaviourData capitanData;

            public Fire.FireData fireData;
            
            /// <summary>
            /// Only x and z are used, by WalkSize, which replaces y with 1.
            /// </summary>
            public Vector3 boundsSize = new Vector3(0.5f, 0.5f, 0.5f);
        }

        /// <summary>
        /// Lifecycle: None goes to Spawn on Activate, Spawn to Life when the spawn animation
        /// finishes, and any state to Die at zero health; Die returns to None only when an
        /// onRelease listener takes the ship back.
        /// </summary>
        private enum State
        {
            None,
            Spawn,
            Life,
            Die
        }
        
        private ShipRemtokSmallData data;
        private Engine engine;
        private DogBehaviour capitan;
        private Steer navigator;
        private Repairer repairer;
        private ShipRender render;
        /// <summary>
        /// Starting at None makes the first Activate reset health and play the spawn sequence.
        /// </summary>
        private State state = State.None;
        /// <summary>
        /// Disposed first in Destroy, so later health changes no longer reach the state machine or
        /// the render.
        /// </summary>
        private IDisposable healthDisp;

        /// <summary>
        /// Created on the first flame impact and reused afterwards by reactivating it.
        /// </summary>
        private Fire fire;

        #region IShip
        
        public int ID { get; private set; }
        public Transform Transform { get; }
        public string Kind { get; private set; }
        public Health Health { get; private set; }
        public bool IsActive { get; private set; }

        public ShipRemtokSmall(GameObject model, ShipRemtokSmallData data, Side side, bool collectStats = false) 
        {
            // The ID is also passed to the captain and the repairer.
            this.ID = GameInfo.GetUniqueID();
            this.Kind = "remtoksmall";
            // The tags are "ship" plus the side name, such as the text of Side.First.
            this.tags = new System.Collections.Generic.HashSet<string>
            {
                "ship",
                side.ToString()
            };
            this.render = new ShipRender(model, side);
            this.Side = side;
            
            this.Transform = model.GetComponent<Transform>();
            this.data = data;
            // Every child PartObject gets this ship as Owner; Destroy clears the owners and the
            // list.
            this.Parts = model.GetComponentsInChildren<PartObject>().ToList();
            this.Parts.ForEach(x => x.Owner = this);

            Health = new Health(data.healthData);
            
            healthDisp = Health.Amount.AsObservable().Subscribe(x =>
            {
                if (x <= 0)
                {
                    // Guards against repeated notifications at or below zero, such as Die forcing
                    // a 0 while already dead, so the death sequence runs once.
                    if (state != State.Die)
                    {
                        state = State.Die;
                        Deactivate();
                        // The render calls back only when its destroy effect uses
                        // EffectCompoundSettings, after that effect's lifeTime.
                        render.Dead(() =>
                        {
                            // With a listener the state goes back to None, so the next Activate
                            // replays the spawn; without one the ship destroys itself.
                            if (onRelease != null)
                            {
                                state = State.None;
                                Deactivate();
                                onRelease();
                            }else Destroy();
                        });
                    }
                }
                else
                {
                    // Sends the health fraction to the animator, for example 30 of a Max of 120
                    // gives 0.25.
                    render.Health(x / Health.Max.Value);   
                }
            }); 

            var impacts = model.GetComponentsInChildren<ReceiveImpact>();
            foreach (var impact in impacts)
            {
                if (impact != null)
                {
                    // Impacts whose materialObject1 is "flame" set the ship on fire, and any other
                    // impact subtracts its mass from health, for example mass 5 takes off 5.
                    impact.onImpact += impactData =>
                        {
                            if (impactData.materialObject1 == "flame")
                            {
                                if (fire == null)
                                {
                                    fire = new Fire(this.data.fireData);
                                    // The first callback lowers health by the mass of the impact
                                    // that lit the fire, captured here; the second stops the fire
                                    // effect.
                                    fire.Activate(() => Health.Decrease(impactData.mass),
                                        () => render.Putout());
                                    render.Arson();
                                }
                                else
                                {
                                    // While already burning the fire is stacked; otherwise it is
                                    // relit with the mass of this impact.
                                    if (fire.IsActive)
                                    {
                                        fire.AddFire();
                                    }
                                    else
                                    {
                                        fire.Activate(() => Health.Decrease(impactData.mass),
                                            () => render.Putout());
                                        render.Arson();
                                    } 
                                }
                            }
                            else
                            {
                                var damage = impactData.mass;
                                Health.Decrease(damage);   
                            }
                        };
                }
            }
            
            //Engine
            engine = new Engine(model, data.engineData);

            //Steer
            navigator = new Steer(model, data.steerData);
            // The navigator's verdict switches the engine: it runs in nextDirection when movement
            // is possible and stops when it is not.
            navigator.onResult += (canMove, isForwardObstacle, nextDirection) =>
            {
                if (canMove)
                {
                    engine.Enable(nextDirection);
                }
                else
                {
                    engine.Disable();
                }
            };

            //Capitan
            capitan = new DogBehaviour(ID, Transform, this.data.capitanData, side);
            // Speed goes straight to the engine. The forward or backward heading is chosen by
            // comparing the ship's z with the target z for its side: on Side.First, a target at
            // greater z means forward.
            capitan.onMove = (speed, pos) =>
            {
                engine.Speed = speed;
                if (Side == Side.First)
                {
                    if (Transform.position.z < pos.z)
                    {
                        navigator.Activate(Vector3.forward, -Vector3.right, Vector3.right);
                    }
                    else
                    {
                        navigator.Activate(- Vector3.forward, -Vector3.left, -Vector3.right);
                    }
                }
                else 
                {
                    if (Transform.position.z > pos.z)
                    {
                        navigator.Activate(- Vector3.forward, -Vector3.left, -Vector3.right);
                    }
                    else
                    {
                        navigator.Activate(Vector3.forward, Vector3.left, Vector3.right);
                    }
                }
            };
            // A stop halts both the engine and the navigator.
            capitan.onStop = () =>
            {
                engine.Disable();
                navigator.Deactivate();
            };

            // Reparirer
            this.repairer = new Repairer(this.ID, Transform, data.repairData, side);
        }
        
        /// <summary>
        /// Only releases references; it stops no component and leaves the health subscription
        /// alone.
        /// </summary>
        public void Dispose()
        {
            navigator = null;
            render = null;
            engine = null;
            fire = null;
            Health = null;
            data = null;
            capitan = null;
            repairer = null;
            onRelease = null;
        }
        
        /// <summary>
        /// The subscription is disposed before Deactivate so teardown cannot re-enter the death
        /// logic. Parts lose their owner before the list is cleared, and the GameObject goes last.
        /// </summary>
        public void Destroy()
        {
            healthDisp?.Dispose();
            Deactivate();
            engine?.Destroy();
            render?.Destroy();
            navigator?.Destory();
            repairer?.Deactivate();
            Parts.ForEach(x => x.Owner = null);
            Parts.Clear();
            fire?.Destroy();
            capitan?.Destroy();
            
            if (Transform != null) UnityEngine.Object.Destroy(Transform.gameObject);
        }

        /// <summary>
        /// A forced notify makes the subscription see 0 even if the amount is already 0.
        /// </summary>
        public void Die()
        {
            Health.Amount.SetValueAndForceNotify(0);
        }
        #endregion
        
        #region Pool
        /// <summary>
        /// Repeated calls while active do nothing. From None it resets health and the animator and
        /// plays the spawn; from any other state it only restarts the captain and the repairer.
        /// </summary>
        public void Activate()
        {
            if(IsActive) return;

            IsActive = true;
            
            ObjectCollect.Registry(this);
            
            if(state == State.None)
            {
                Health.Amount.Value = data.healthData.startAmount;
                render.Reset();
                render.Spawn(() =>
                {
                    // Drops a spawn completion that arrives after the state has changed, for
                    // example after dying during the spawn delay.
                    if (state != State.Spawn) return;
                    state = State.Life;
                    capitan.Activate(Side, Transform.position);
                    repairer.Activate(Side);
                });
                // The spawn callback above requires Spawn, which is set here after render.Spawn is
                // called.
                state = State.Spawn;
            }
            else
            {
                capitan.Activate(Side, Transform.position);
                repairer.Activate(Side);
            } 
        }

        /// <summary>
        /// Whether this has a listener decides between the pool path and self-destruction when the
        /// death animation ends.
        /// </summary>
        public event Action onRelease;
        #endregion
        
        /// <summary>
        /// Leaves state unchanged; the death handler and the release path set it themselves.
        /// </summary>
        public void Deactivate()
        {
            IsActive = false;
            ObjectCollect.Unregistry(this);
            fire?.Deactivate();
            engine.Disable();
            navigator.Deactivate();
            capitan.Deactivate();
            repairer.Deactivate();
        }
        
        #region ITransform
        /// <summary>
        /// Left empty; the ship's parent is not changed.
        /// </summary>
        public void SetParent(Transform parent)
        {
        }
        #endregion


        #region IBaseControl
        /// <summary>
        /// Adds the amount to health through Health.Increase.
        /// </summary>
        public void Repair(float amount)
        {
            Health.Increase(amount);
        }
        #endregion

        /// <summary>
        /// Footprint used by SlotShipRender to test spawn overlap; with the default boundsSize it
        /// is 0.5 by 1 by 0.5 around the current position.
        /// </summary>
        public Bounds WalkSize => new Bounds(Transform.position, new Vector3(data.boundsSize.x, 1, data.boundsSize.z));

        #region ISide

        public Side Side { get;private set; }

        #endregion

        /// <summary>
        /// Reports death from the normalized amount rather than from state.
        /// </summary>
        public bool IsDie => Health.Amount01 <= 0;

        #region Tag

        /// <summary>
        /// Tag set filled in the constructor with "ship" and the side.
        /// </summary>
        public HashSet<string> tags { get; }
        public List<PartObject> Parts { get; private set; }
        #endregion
    }
}
