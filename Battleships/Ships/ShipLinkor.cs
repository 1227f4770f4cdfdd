/*
 * Builds and runs a tower-armed battleship from a scene model. The constructor wires health,
 * impact damage, engine, steering, captain and colony capture together through callbacks. Control
 * flows from captain to navigator to engine: the captain's start action activates the navigator
 * with side-mirrored directions, and each navigator result enables or disables the engine. Health
 * drives the life cycle through the State field (None, Spawn, Life, Die), and a death either hands
 * the ship back through onRelease or destroys it. Dispose only drops references, while Destroy
 * tears the subsystems down.
 */
namespace Battleships.Ships {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DG.Tweening;
    using Gamemaker;
    using Gamemaker.Misc;
    using UnityEngine;
    using Modes;
    using StatisticHoover;
    using Helpers;
    using UniRx;
    using Object = UnityEngine.Object;

    public class ShipLinkor : IShip {
        ShipLinkorData data;

        Engine engine;
        MasterTowers masterTowers;
        CapitanShun capitan;
        Steer navigator;
        CapturerColony captureColony;

        Fire fire;

        public Transform Transform { get; }
        public string Kind { get; private set; }
        public float HealthAmount => this.Health.Amount.Value;

        ShipRender render;
        State state = State.None;
        public Health Health { get; private set; }
        IDisposable onHealthDisp;
        public bool IsActive { get; private set; }
        public List<PartObject> Parts { get; private set; }

        public ShipLinkor(
            string kind, 
            GameObject model, 
            ShipLinkorData data,
            Side side
        ) {
            ID = GameInfo.GetUniqueID();
            Kind = kind;
            // Tags hold "ship" plus the side's enum name, for example "First".
            tags = new HashSet<string>();
            tags.Add("ship");
            tags.Add(side.ToString());

            render = new ShipRender(model, side);
            
            Side = side;
            Transform = model.GetComponent<Transform>();

            this.data = data;

            this.masterTowers = new MasterTowers(GameInfo.GetUniqueID(), model, this.data.towerData);
            // Every PartObject under the model points back to this ship through Owner; Destroy
            // clears these links again.
            this.Parts = model.GetComponentsInChildren<PartObject>().ToList();
            this.Parts.ForEach(x => x.Owner = this);
            
            this.Health = new Health(data.healthData);
            // Every health change lands here. At zero or below the ship dies once; otherwise the
            // render gets the share of Max, for example 30 of 120 gives 0.25.
            onHealthDisp = this.Health.Amount.AsObservable().Subscribe(
                (x) => {
                    if (x <= 0f) {
                        // The Die guard keeps further damage that drives health below zero from
                        // restarting the death sequence.
                        if (this.state != State.Die) {
                            this.state = State.Die;

                            Deactivate();
                            // When the death effect ends, a ship with onRelease listeners goes
                            // back to None and is handed out through the event, so a later
                            // Activate respawns it with startAmount health; without listeners it
                            // is destroyed.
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
                }
            );
            var impacts = model.GetComponentsInChildren<ReceiveImpact>();
            foreach (var receiveImpact in impacts) {
                if (receiveImpact != null) {
                    // Flame impacts start or feed a Fire instead of dealing direct damage; any
                    // other impact removes its mass from health.
                    receiveImpact.onImpact += (impactData) => {
                        if (impactData.materialObject1 == "flame") {
                            // The first flame creates the Fire. Each time Fire invokes the damage
                            // callback, health drops by the mass of the impact that lit it, and a
                            // relight after it went out uses the relighting impact's mass.
                            if (this.fire == null) {
                                this.fire = new Fire(this.data.fireData);
                                this.fire.Activate(
                                    () => this.Health.Decrease(impactData.mass),
                                    () => this.render.Putout());
                                this.render.Arson();
                            } else {
                                if (this.fire.IsActive) {
                                    // While the fire is burning, more flame only goes through
                                    // AddFire, and the new impact's mass is not used.
                                    this.fire.AddFire();
                                } else {
                                    this.fire.Activate(
                                        () => this.Health.Decrease(impactData.mass),
                                        () => this.render.Putout());
                                    this.render.Arson();
                                }
                            }
                        } else {
                            // Direct damage equals the impact mass, so mass 12 takes health from
                            // 100 to 88.
                            var value = impactData.mass;
                            this.Health.Decrease(value);
                        }
                    };
                }
            }

            engine = new Engine(model, data.engineData);

            navigator = new Steer(model, data.steerData);
            // A true canMove sends the engine toward nextDirection; a false one stops the engine.
            navigator.onResult += (canMove, isForwardObstacle, nextDirection) => {
                                                                   if (canMove) {
                                                                       engine.Enable(nextDirection);
                                                                   } else {
                                                                       engine.Disable();
                                                                   }
                                                               };

            capitan = new CapitanShun(model, this.data.capitanData,
                                      () => {
                										  // Side.First steers along +Z with left and right as
                										  // given. Any other side gets all three vectors
                										  // negated, so it heads along -Z.
                										  if (Side == Side.First) {
                                                              navigator.Activate(Vector3.forward, Vector3.left, Vector3.right);
                										  } else {
                                                              navigator.Activate(-Vector3.forward, -Vector3.left, -Vector3.right);
                										  }
                                      },
                                      () => navigator.Deactivate());
            
            // The first callback halts captain, engine and navigator together. The second restarts
            // only the captain, passing true as its second argument, whereas Activate passes
            // false.
            captureColony = new CapturerColony(model, this.data.capturerData, side, () => {
                                                  capitan.Deactivate();
                                                  engine.Disable();
                                                  navigator.Deactivate();
                                              }, () => {
                                                  capitan.Activate(this.Side, true);
                                              });
        }

        /// <summary>
        /// Only clears references and nothing is stopped or destroyed, so Destroy must run before
        /// it if the ship's objects are to be removed.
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
        }

        public void Destroy() {
            // Deactivate runs first so the subsystems are switched off and the ship leaves
            // ObjectCollect before anything is destroyed.
            Deactivate();

            engine?.Destroy();
            captureColony?.Destroy();
            render?.Destroy();
            masterTowers?.Destroy();
            navigator?.Destory();
            Parts.ForEach(x => x.Owner = null);
            Parts.Clear();
            fire?.Destroy();
            capitan?.Destroy();
            // Disposing the subscription stops later health changes from reaching the death and
            // render logic.
            onHealthDisp?.Dispose();
            
            if (this.Transform != null) {
                Object.Destroy(Transform.gameObject);
            }
        }

        public void Die() {
            // SetValueAndForceNotify publishes 0 even when health is already 0, so the
            // subscription runs; the Die guard then ignores the repeat.
            this.Health.Amount.SetValueAndForceNotify(0f);
        }

        public void Activate() {
            // Repeated Activate calls are ignored until Deactivate clears IsActive.
            if (this.IsActive) return;

            this.IsActive = true;
            
            ObjectCollect.Registry(this);
            
            // None means the ship is new or was released after death, so health is reset and the
            // spawn effect plays before the captain and capture start. Any other state resumes the
            // subsystems directly with the current health.
            if (this.state == State.None) {
                Health.Amount.Value = this.data.healthData.startAmount;
                    
                render.Reset();
                // Towers start right away, before the spawn effect finishes, unlike the captain
                // and capture.
                masterTowers.Activate(Side);
                render.Spawn(() => {
                                 // State becomes Spawn just after render.Spawn is called. If the
                                 // ship died or was released in the meantime, the state differs
                                 // and this callback does nothing.
                                 if (this.state != State.Spawn) return;
                                 this.state = State.Life;

                                 this.capitan.Activate(Side, false);
                                 this.captureColony.Activate();
                             });
                state = State.Spawn;
            } else {
                this.capitan.Activate(Side, false);
                masterTowers.Activate(Side);
                this.captureColony.Activate();
            }
        }

        public void Deactivate() {
            // State is left unchanged, so a later Activate resumes instead of respawning. The ?.
            // calls let this run after Dispose has cleared the references.
            this.IsActive = false;
            ObjectCollect.Unregistry(this);
            this.fire?.Deactivate();
            this.engine?.Disable();
            this.navigator?.Deactivate();
            this.capitan?.Deactivate();
            this.masterTowers?.Deactivate();
            this.captureColony?.Deactivate();
        }

        /// <summary>
        /// Footprint centred on the ship, with x and z taken from the steer body size and a fixed
        /// height of 1: sizes 2 and 6 give a 2×1×6 box.
        /// </summary>
        public Bounds WalkSize => new Bounds(this.Transform.position, new Vector3(this.data.steerData.sizeXBody, 1f, this.data.steerData.sizeZBody));
        public Side Side { get; private set; }
        public HashSet<string> tags { get; }
        public int ID { get; }
        public event System.Action onRelease;
        
        public void SetParent(UnityEngine.Transform parent) { }

        /// <summary>
        /// Reads normalized health, so any amount at or below zero counts as dead.
        /// </summary>
        public bool IsDie => this.Health.Amount01 <= 0f;

        public void Repair(float amount) {
            this.Health.Increase(amount);
        }

        [Serializable]
        public class ShipLinkorData {
            [CopyDeep] public Engine.EngineData engineData;
            [CopyDeep] public LinkorTower.LinkorTowerData towerData;
            [CopyDeep] public Health.HealthData healthData;
            [CopyDeep] public CapitanShun.CapitanShunData capitanData;
            [CopyDeep] public Steer.SteerData steerData;
            [CopyDeep] public CapturerColony.CapturerColonyData capturerData;
            public Fire.FireData fireData;
        }

        enum State { None, Spawn, Life, Die }
    }
}
