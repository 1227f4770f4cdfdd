/*
 * Builds and runs the occupier ship, which its captain sends straight ahead and stops when its ray
 * view sees something close. The constructor wires health, impact damage, engine, a
 * SteerOccupation navigator, the captain and colony capture through callbacks. The captain's start
 * action both points the engine 100 units ahead and activates the navigator, whose results then
 * enable or disable the engine. Health moves the State field through None, Spawn, Life and Die,
 * and a death either hands the ship back through onRelease or destroys it. Dispose only clears
 * references; Destroy tears everything down.
 */
namespace Battleships.Ships {
    using System;
    using System.Collections.Generic;
    using DG.Tweening;
    using Gamemaker;
    using Modes;
    using Gamemaker.Misc;
    using StatisticHoover;
    using UnityEngine;
    using Helpers;
    using UniRx;
    using Cannons;
    using System.Linq;
    using Object = UnityEngine.Object;

    public class ShipOccupation : IShip {
        ShipOccupationData data;

        Engine engine;
        CapitanOccupation capitan;
        SteerOccupation navigator;
        CapturerColony captureColony;

        public int ID { get; private set; }
        public Transform Transform { get; }
        public string Kind { get; private set; }

        ShipRender render;
        State state = State.None;
        public Health Health { get; private set; }
        IDisposable healthDisp;
        public bool IsActive { get; private set; }
        public List<PartObject> Parts { get; private set; }
        Fire fire;
        public ShipOccupation(
            GameObject model, 
            ShipOccupationData data,
            Side side,
            bool collectStats = false
        ) {
            ID = GameInfo.GetUniqueID();
            // Kind is fixed here rather than passed in, so every ship built by this constructor
            // reports "occupier".
            Kind = "occupier";
            tags = new HashSet<string>();
            tags.Add("ship");
            tags.Add(side.ToString());

            render = new ShipRender(model, side);

            Side = side;
            Transform = model.GetComponent<Transform>();

            this.data = data;
            
            // Each PartObject under the model gets this ship as Owner; Destroy resets these back
            // to null.
            this.Parts = model.GetComponentsInChildren<PartObject>().ToList();
            this.Parts.ForEach(x => x.Owner = this);
            
            
            this.Health = new Health(data.healthData);
            // Every health change lands here. At zero or below the death sequence starts once;
            // otherwise the render gets the share of Max, for example 45 of 90 gives 0.5.
            healthDisp = this.Health.Amount.AsObservable().Subscribe(
                (x) => {
                    if (x <= 0f) {
                        // The Die guard stops repeated damage below zero from replaying the death
                        // effect.
                        if (this.state != State.Die) {
                            this.state = State.Die;
                            
                            Deactivate();
                            // After the death effect, listeners on onRelease get the ship back in
                            // state None, ready for a respawning Activate. With no listener the
                            // ship destroys itself. onRelease is called without ?. because the
                            // null check above covers it.
                            this.render.Dead(() =>
                            {
                                if (this.onRelease != null) {
                                    this.state = State.None;
                                    Deactivate();
                                    onRelease();
                                } else {
                                    Destroy();
                                }
                            });
                        }
                    } else {
                        this.render.Health(x / this.Health.Max.Value);
                    }
                }
            );
            var impacts = model.GetComponentsInChildren<ReceiveImpact>();
            foreach (var receiveImpact in impacts) {
                if (receiveImpact != null) {
                    receiveImpact.onImpact += (impactData) => {
                        // Flame impacts go through the Fire object; every other material subtracts
                        // its mass from health directly.
                        if (impactData.materialObject1 == "flame") {
                            // The Fire is created on the first flame hit. Its damage callback uses
                            // the mass of the impact that lit it, and a relight after it went out
                            // captures the new impact's mass.
                            if (fire == null) {
                                fire = new Fire(this.data.fireData);
                                fire.Activate(() => this.Health.Decrease(impactData.mass), () => render.Putout());
                                this.render.Arson();
                            } else {
                                // A burning fire is only fed through AddFire, so that hit's mass
                                // is not applied.
                                if (fire.IsActive) {
                                    fire.AddFire();
                                } else {
                                    fire.Activate(() => this.Health.Decrease(impactData.mass), () => render.Putout());
                                    this.render.Arson();
                                }
                            }
                        } else {
                            // For example, mass 7 lowers health from 50 to 43.
                            var value = impactData.mass;
                            this.Health.Decrease(value);
                        }
                    };
                }
            }

            engine = new Engine(model, data.engineData);

            navigator = new SteerOccupation(model, data.steerData);
            // The engine runs toward nextDirection while steering allows movement and stops
            // otherwise.
            navigator.onResult += (canMove, isForwardObstacle, nextDirection) => {
                                                                   if (canMove) {
                                                                       engine.Enable(nextDirection);
                                                                   } else {
                                                                       engine.Disable();
                                                                   }
                                                               };

            capitan = new CapitanOccupation(model, this.data.capitanData,
                                      () => {
                                          // Side.First starts the engine toward a point 100 units
                                          // along +Z from the current position, so (3,0,10) gives
                                          // (3,0,110), then steers with forward, left and right.
                                          // Other sides use -Z and negated directions.
                                          if (Side == Side.First) {
                                              engine.Enable(Transform.position + Vector3.forward * 100);
                                              navigator.Activate(Vector3.forward, Vector3.left, Vector3.right);
                                          } else {
                                              engine.Enable(Transform.position - Vector3.forward * 100);
                                              navigator.Activate(-Vector3.forward, -Vector3.left, -Vector3.right);
                                          }
                                      },
                                      () => {
                                          // The captain's stop action, fired by a close hit in its
                                          // view, halts both the engine and the navigator.
                                          engine.Disable();
                                          navigator.Deactivate();
                                      });
            
            // The first callback stops captain, engine and navigator. The second restarts only the
            // captain, whose start action then re-enables engine and navigator.
            captureColony = new CapturerColony(model, this.data.capturerData, side, () => {
                                                  capitan.Deactivate();
                                                  engine.Disable();
                                                  navigator.Deactivate();
                                              }, () => {
                                                  capitan.Activate(this.Side);
                                              });
        }

        /// <summary>
        /// Only clears references and tears nothing down; run Destroy first if the ship's objects
        /// must go away.
        /// </summary>
        public void Dispose() {
            this.navigator = null;
            this.render = null;
            this.engine = null;
            this.fire = null;
            this.Health = null;
            this.data = null;
            this.capitan = null;
            this.onRelease = null;
            this.captureColony = null;
        }

        public void Destroy() {
            // The health subscription is released first, so no health change during teardown can
            // start the death sequence again.
            healthDisp?.Dispose();
            
            // Deactivate unregisters the ship and switches subsystems off before they are
            // destroyed.
            Deactivate();

            engine.Destroy();
            
            render?.Destroy();
            navigator?.Destory();
            Parts.ForEach(x => x.Owner = null);
            Parts.Clear();
            fire?.Destroy();
            capitan?.Destroy();
            captureColony?.Destroy();

            if (this.Transform != null) {
                Object.Destroy(Transform.gameObject);
            }
        }

        public void Die() {
            // SetValueAndForceNotify pushes 0 even when health already is 0, so the death handler
            // is reached; its Die guard ignores repeats.
            this.Health.Amount.SetValueAndForceNotify(0f);
        }

        public void Activate() {
            if (this.IsActive) return;
            
            this.IsActive = true;
            
            ObjectCollect.Registry(this);
            
            // State None (new or released) resets health to startAmount and plays the spawn effect
            // before the captain and capture start. Any other state restarts them directly with
            // the current health.
            if (this.state == State.None) {
                Health.Amount.Value = this.data.healthData.startAmount;
                render.Reset();
                render.Spawn(() => {
                                 // State is set to Spawn right after render.Spawn is called; a
                                 // death or release during the effect changes it, and the callback
                                 // then stops here.
                                 if (this.state != State.Spawn) return;
                                 this.state = State.Life;
                                 // A ship deactivated during the spawn effect still moves to Life
                                 // but keeps captain and capture off. The next Activate then takes
                                 // the else branch and starts them.
                                 if (!this.IsActive) return;
                                 this.capitan.Activate(Side);
                                 this.captureColony.Activate();
                             });
                
                state = State.Spawn;
            } else {
                this.capitan.Activate(Side);
                this.captureColony.Activate();
            }
        }

        public void Deactivate() {
            // State is not touched, so reactivation resumes rather than respawns.
            this.IsActive = false;
            ObjectCollect.Unregistry(this);
            this.fire?.Deactivate();
            this.engine.Disable();
            this.navigator.Deactivate();
            this.capitan.Deactivate();
            this.captureColony.Deactivate();
        }

        /// <summary>
        /// Footprint from boundsSize: x and z are used and y is replaced by 1, so the default 0.5
        /// gives a 0.5×1×0.5 box.
        /// </summary>
        public Bounds WalkSize => new Bounds(this.Transform.position, new Vector3(this.data.boundsSize.x, 1f, this.data.boundsSize.z));
        public Side Side { get; private set; }
        public HashSet<string> tags { get; }
        public event Action onRelease;
        
        public void SetParent(UnityEngine.Transform parent) { }

        public void Repair(float amount) {
            this.Health.Increase(amount);
        }

        /// <summary>
        /// Uses normalized health; any amount at or below zero reads as dead.
        /// </summary>
        public bool IsDie => this.Health.Amount01 <= 0f;

        [Serializable]
        public class ShipOccupationData {
            [CopyDeep] public Engine.EngineData engineData;
            [CopyDeep] public SteerOccupation.SteerOccupationData steerData;
            [CopyDeep] public Health.HealthData healthData;
            [CopyDeep] public CapitanOccupation.CapitanOccupationData capitanData;
            [CopyDeep] public CapturerColony.CapturerColonyData capturerData;
            public Fire.FireData fireData;
            public Vector3 boundsSize = new Vector3(0.5f, 0.5f, 0.5f);
        }

        enum State { None, Spawn, Life, Die }
    }
}
