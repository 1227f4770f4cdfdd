/*
 * Builds and runs a ship armed with fireguns from a scene model, wiring health, impact damage,
 * engine, steering, captain, fireguns and colony capture through callbacks in its constructor. The
 * captain's start action activates the navigator with side-mirrored directions, and each navigator
 * result enables or disables the engine. Health moves the State field through None, Spawn, Life
 * and Die, and a death hands the ship back through onRelease or destroys it. Fireguns start only
 * after the spawn effect, and the Kind string decides the captain's second Activate argument.
 * Dispose only clears references; Destroy tears everything down.
 */
namespace Battleships.Ships {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DG.Tweening;
    using Gamemaker;
    using Modes;
    using Gamemaker.Misc;
    using StatisticHoover;
    using UnityEngine;
    using Helpers;
    using UniRx;
    using Object = UnityEngine.Object;

    public class ShipPyro : IShip {
        ShipPyroData data;
        
        Engine engine;
        MasterFireguns masterFireguns;
        CapitanShun capitan;
        Steer navigator;
        CapturerColony captureColony;

        public int ID { get; private set; }
        public Transform Transform { get; }
        public string Kind { get; private set; }
        public float HealthAmount => this.Health.Amount.Value;
        /// <summary>
        /// Health as a share from 0 to 1, the same value IsDie checks.
        /// </summary>
        public float Health01 => this.Health.Amount01;
        public bool IsActive { get; private set; }

        ShipRender render;
        State state = State.None;
        bool collectStats = false;
        public Health Health { get; private set; }
        IDisposable onHealthDisp;

        Fire fire;

        public List<PartObject> Parts { get; private set; }
        
        public ShipPyro(
            string kind,
            GameObject model, 
            ShipPyroData data,
            Side side,
            bool collectStats = false
        ) {
            ID = GameInfo.GetUniqueID();
            Kind = kind;
            tags = new HashSet<string>();
            tags.Add("ship");
            // Tags are "ship" plus the side's enum name, for example "First".
            tags.Add(side.ToString());
            this.collectStats = collectStats;

            Side = side;
            Transform = model.GetComponent<Transform>();

            this.data = data;

            render = new ShipRender(model, side);

            // The firegun group receives this ship's own ID, which is why ID is assigned first in
            // the constructor.
            this.masterFireguns = new MasterFireguns(this.ID, model, this.data.cannonData);
            this.Parts = model.GetComponentsInChildren<PartObject>().ToList();
            // Parts point back to this ship through Owner until Destroy clears them.
            this.Parts.ForEach(x => x.Owner = this);
            
            this.Health = new Health(data.healthData);
            // At zero or below the death sequence runs once; above zero the render gets the share
            // of Max, for example 15 of 60 gives 0.25.
            onHealthDisp = this.Health.Amount.AsObservable().Subscribe(
                (x) => {
                    if (x <= 0f) {
                        // The Die guard keeps later damage from replaying the death sequence.
                        if (this.state != State.Die) {
                            this.state = State.Die;
                            Deactivate();

                            // After the death effect, a ship with onRelease listeners returns to
                            // None and is handed out for a respawning Activate; otherwise it
                            // destroys itself.
                            this.render.Dead(() =>
                            {
                                if (this.onRelease != null) {
                                    this.state = State.None;
                                    Deactivate();
                                    onRelease?.Invoke();
                                } else {
                                    Destroy();
                                }
                            });
                        }
                    } else {
                        this.render.Health(x / this.Health.Max.Value);
                    }
                });
            var impacts = model.GetComponentsInChildren<ReceiveImpact>();
            foreach (var receiveImpact in impacts) {
                if (receiveImpact != null) {
                    receiveImpact.onImpact += (impactData) => {
                        // Flame impacts feed the Fire; all other materials cost health equal to
                        // the impact mass, so mass 20 takes 80 to 60.
                        if (impactData.materialObject1 == "flame") {
                            // The Fire is created lazily on the first flame, reading settings from
                            // the data argument, the same object kept in this.data. Its damage
                            // callback captures that impact's mass, and a relight captures the
                            // relighting impact's mass instead.
                            if (fire == null) {
                                fire = new Fire(data.fireData);
                                fire.Activate(
                                    () => this.Health.Decrease(impactData.mass),
                                    () => render.Putout());
                                this.render.Arson();
                            } else {
                                // More flame on a burning ship only calls AddFire and ignores this
                                // impact's mass.
                                if (fire.IsActive) {
                                    fire.AddFire();
                                } else {
                                    fire.Activate(
                                        () => this.Health.Decrease(impactData.mass),
                                        () => render.Putout());
                                    this.render.Arson();
                                }
                            }
                        } else {
                            var value = impactData.mass;
                            this.Health.Decrease(value);
                        }
                    };
                }
            }

            engine = new Engine(model, data.engineData);

            navigator = new Steer(model, data.steerData);
            // A true canMove drives the engine toward nextDirection; a false one stops it.
            navigator.onResult += (canMove, isForwardObstacle, nextDirection) => {
                                                                   if (canMove) {
                                                                       engine.Enable(nextDirection);
                                                                   } else {
                                                                       engine.Disable();
                                                                   }
                                                               };

            capitan = new CapitanShun(model, this.data.capitanData,
                                      () => {
                										  // Side.First steers along +Z; any other side gets
                										  // every direction negated and heads along -Z.
                										  if (Side == Side.First) {
                                                              navigator.Activate(Vector3.forward, Vector3.left, Vector3.right);
                										  } else {
                                                              navigator.Activate(-Vector3.forward, -Vector3.left, -Vector3.right);
                										  }
                                      },
                                      () => navigator.Deactivate());
            
            // The first callback stops captain, engine and navigator; the second restarts only the
            // captain, passing true.
            captureColony = new CapturerColony(model, this.data.capturerData, side, () => {
                                                  capitan.Deactivate();
                                                  engine.Disable();
                                                  navigator.Deactivate();
                                              }, () => {
                                                  capitan.Activate(this.Side, true);
                                              });
        }

        /// <summary>
        /// Only nulls references; nothing is stopped or destroyed here.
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
            this.masterFireguns = null;
        }

        public void Destroy() {
            // The subscription is released before teardown so health changes during it cannot
            // re-enter the death logic.
            onHealthDisp?.Dispose();
            // Deactivate runs first, unregistering the ship and disabling subsystems before they
            // are destroyed.
            Deactivate();

            engine.Destroy();

            render?.Destroy();
            navigator?.Destory();
            Parts.ForEach(x => x.Owner = null);
            Parts.Clear();
            fire?.Destroy();
            capitan?.Destroy();
            captureColony?.Destroy();
            masterFireguns?.Destroy();

            if (this.Transform != null) {
                Object.Destroy(Transform.gameObject);
            }
        }

        public void Die() {
            // SetValueAndForceNotify publishes 0 even when health is already 0, so the
            // subscription runs; the Die guard drops repeats.
            this.Health.Amount.SetValueAndForceNotify(0f);
        }
        
        public void Activate() {
            // Repeat calls are ignored until Deactivate clears IsActive.
            if (this.IsActive) return;
            
            this.IsActive = true;
            ObjectCollect.Registry(this);
            // None means new or released after death, so health resets to startAmount and the
            // spawn effect plays first. Other states resume captain, fireguns and capture
            // directly.
            if (this.state == State.None) {
                Health.Amount.Value = this.data.healthData.startAmount;
                
                render.Reset();
                render.Spawn(() => {
                                 // State is set to Spawn just after render.Spawn is called; if it
                                 // changed by the time the effect ends, nothing is started.
                                 if (this.state != State.Spawn) return;
                                 this.state = State.Life;
                                 // Kind "pyro" activates the captain with false and every other
                                 // kind with true, while the capture callback passes true.
                                 this.capitan.Activate(this.Side, this.Kind != "pyro");
                                 // Fireguns start only once the spawn effect ends, unlike towers
                                 // on ShipLinkor, which start immediately.
                                 masterFireguns.Activate(Side);
                                 this.captureColony.Activate();
                             });
                state = State.Spawn;
            } else {
                this.capitan.Activate(this.Side, this.Kind != "pyro");
                masterFireguns.Activate(Side);
                this.captureColony.Activate();
            }
        }

        public void Deactivate() {
            // State is left as is, so a later Activate resumes rather than respawns; the ?. calls
            // tolerate references cleared by Dispose.
            this.IsActive = false;
            ObjectCollect.Unregistry(this);
            this.fire?.Deactivate();
            this.engine?.Disable();
            this.navigator?.Deactivate();
            this.capitan?.Deactivate();
            this.masterFireguns?.Deactivate();
            this.captureColony?.Deactivate();
        }

        /// <summary>
        /// Footprint centred on the ship, with x and z from the steer body size and height 1: sizes
        /// 3 and 5 give a 3×1×5 box.
        /// </summary>
        public Bounds WalkSize => new Bounds(this.Transform.position, new Vector3(this.data.steerData.sizeXBody, 1f, this.data.steerData.sizeZBody));
        public Side Side { get; private set; }
        public HashSet<string> tags { get; }
        public event System.Action onRelease;
        
        public void SetParent(UnityEngine.Transform parent) { }

        public void Repair(float amount) {
            this.Health.Increase(amount);
        }

        /// <summary>
        /// Any normalized health at or below zero counts as dead.
        /// </summary>
        public bool IsDie => this.Health.Amount01 <= 0f;
        
        [Serializable]
        public class ShipPyroData {
            [CopyDeep] public Engine.EngineData engineData;
            [CopyDeep] public ShipFiregun.ShipFiregunData cannonData;
            [CopyDeep] public Health.HealthData healthData;
            [CopyDeep] public CapitanShun.CapitanShunData capitanData;
            [CopyDeep] public Steer.SteerData steerData;
            [CopyDeep] public CapturerColony.CapturerColonyData capturerData;

            [CopyDeep] public Fire.FireData fireData;
        }

        enum State { None, Spawn, Life, Die}
    }
}
