/*
 * Builds a combat ship around a model and runs its life cycle of spawn, life, death and release.
 * The constructor creates health, cannons, engine, steering, captain, colony capturer and fire,
 * and connects them with callbacks: steering results drive the engine, the captain starts and
 * stops steering, capture pauses the captain, and impacts either lower health or set the ship on
 * fire. The health subscription is the one path to death. At zero it deactivates everything and
 * plays the death animation, then either hands the ship back through onRelease with its state
 * reset or destroys it. Activate and Deactivate register and unregister the ship with
 * ObjectCollect and start or stop its parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Battleships.Cannons;
using Battleships.Modes;
using Gamemaker;
using Gamemaker.Misc;
using Helpers;
using UniRx;
using UnityEngine;

namespace Battleships.Ships
{
    public class Ship : IShip
    {
        /// <summary>
        /// None means ready for a fresh spawn; Spawn covers the spawn animation; Life begins when
        /// that animation ends; Die blocks a second death sequence.
        /// </summary>
        private enum State { None, Spawn, Life, Die }

        [Serializable]
        public class ShipData
        {
            [CopyDeep]
            public Engine.EngineData engineData;
            [CopyDeep]
            public ShipCannon.ShipCannonData cannonData;

            [CopyDeep]
            public Health.HealthData healthData;

            [CopyDeep]
            public CapitanShun.CapitanShunData capitanData;
            [CopyDeep]
            public Steer.SteerData steerData;
            [CopyDeep]
            public CapturerColony.CapturerColonyData capturerData;
            [CopyDeep]
            public Fire.FireData fireData;
        }

        /// <summary>
        /// Counts hits taken from enemy ships, with one counter for each attacker kind.
        /// </summary>
        public class Stats
        {
            public Side side;
            public int countDamageShun;
            public int countDamageFrig;
            public int countDamageKamik;

            public Stats(Side side)
            {
                this.side = side;
            }

            public void SaveDamage(int idSource)
            {
                // The attacker is found by ID in ObjectCollect. Unknown IDs, attackers on the same
                // side and kinds other than the three listed change nothing.
                var ship = ObjectCollect.Get((x) => x is IShip && (x as IShip).ID == idSource) as IShip;
                if (ship != null && side != ship.Side)
                {
                    switch (ship.Kind)
                    {
                        case "shun":
                            countDamageShun++;
                            break;
                        case "kamikaze":
                            countDamageKamik++;
                            break;
                        case "frig":
                            countDamageFrig++;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// When this event has a subscriber, a dead ship is reset and handed back through it
        /// instead of being destroyed.
        /// </summary>
        public event System.Action onRelease;

        public CapturerColony CaptureColony;

        private ShipData data;
        public int ID { get; private set; }
        public Transform Transform { get; }
        public string Kind { get; private set; }
        public float HealthAmount => Health.Amount.Value;
        public float Health01 => Health.Amount01;

        private Engine engine;
        public Health Health { get; private set; }
        private MasterCannons masterCannons;
        private CapitanShun capitan;
        private Steer navigator;

        private ShipRender render;

        private State state;

        private bool collectStats;
        private Stats stats;
        private Fire fire;

        IDisposable onHealthChange;

        public List<PartObject> Parts { get; private set; }

        public Ship(string kind, GameObject model, ShipData data, Side side, bool collectStats = false)
        {
            ID = GameInfo.GetUniqueID();
            Kind = kind;

            tags = new HashSet<string>();
            tags.Add("ship");
            tags.Add(side.ToString());

            this.collectStats = collectStats; 
            render = new ShipRender(model, side);


            Side = side;
            Transform = model.GetComponent<Transform>();

            this.data = data;

            masterCannons = new MasterCannons(ID, model, this.data.cannonData);
            Parts = model.GetComponentsInChildren<PartObject>().ToList();
            // Each child PartObject gets this ship as its Owner; Destroy sets these back to null.
            Parts.ForEach(x => x.Owner = this);


            Health = new Health(data.healthData);
            // Every health change passes through here: a value at or below zero starts the death
            // sequence once, and any other value updates the health display.
            onHealthChange = Health.Amount.AsObservable().Subscribe(x =>
                {
                    if (x <= 0)
                    {
                        // This check keeps repeated zero notifications, such as the forced one
                        // from Die, from restarting the sequence.
                        if (state != State.Die)
                        {
                            state = State.Die;
                            Deactivate();
                            render.Dead(() =>
                            {
                                // With a listener, the state goes back to None so the next
                                // Activate respawns the ship at full health; without one, the ship
                                // is destroyed.
                                if (onRelease != null)
                                {
                                    state = State.None;
                                    Deactivate();
                                    onRelease?.Invoke();
                                }
                                else
                                {
                                    Destroy();
                                }
                            });
                        }
                    }
                    else
                    {
                        // Shows health as a fraction of the maximum: 30 out of 120 displays as
                        // 0.25.
                        render.Health(x / Health.Max.Value);
                    }
                });

            var impacts = model.GetComponentsInChildren<ReceiveImpact>();
            foreach (var impact in impacts)
            {
                if (impact == null)
                    continue;
                // Flame impacts light or feed a fire; any other impact subtracts its mass from
                // health, so a hit of mass 5 costs 5 health.
                impact.onImpact += (impactData) =>
                {
                    if (impactData.materialObject1 == "flame")
                    {
                        // The fire is created on the first flame hit and reused afterwards. Its
                        // damage action uses the mass of the impact that lit it, and its second
                        // action puts out the burning visuals.
                        if (fire == null)
                        {
                            fire = new Fire(data.fireData);
                            fire.Activate(() => Health.Decrease(impactData.mass), () => render.Putout());
                            render.Arson();
                        }
                        else
                        {
                            // A ship that is still burning gets more fire; one whose fire is out
                            // is lit again.
                            if (fire.IsActive)
                            {
                                fire.AddFire();
                            }
                            else
                            {
                                fire.Activate(() => Health.Decrease(impactData.mass), () => render.Putout());
                                render.Arson();
                            }
                        }
                    }
                    else
                    {
                        var decreaseValue = impactData.mass;
                        Health.Decrease(decreaseValue);
                    }
                };
            }

            engine = new Engine(model, data.engineData);
            navigator = new Steer(model, data.steerData);

            // The engine runs toward nextDirection only while steering reports it can move, and
            // stops otherwise.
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


            // Frigates get CapitanFrig and every other kind gets CapitanShun; both receive the
            // same pair of callbacks.
            if (Kind == "frig")
            {
                capitan = new CapitanFrig(model, this.data.capitanData, () =>
                {
                    // Steering runs along +Z for Side.First and along the mirrored axes for any
                    // other side.
                    if (Side == Side.First)
                    {
                        navigator.Activate(Vector3.forward, Vector3.left, Vector3.right);
                    }
                    else
                    {
                        navigator.Activate(-Vector3.forward, -Vector3.left, -Vector3.right);
                    }
                },
                () =>
                {
                    navigator.Deactivate();
                });
            }
            else
            {
                capitan = new CapitanShun(model, this.data.capitanData, () =>
                {
                    if (Side == Side.First)
                    {
                        navigator.Activate(Vector3.forward, Vector3.left, Vector3.right);
                    }
                    else
                    {
                        navigator.Activate(-Vector3.forward, -Vector3.left, -Vector3.right);
                    }
                },
                () =>
                {
                    navigator.Deactivate();
                });
            }

            // Capture pauses the captain and, except on frigates, also stops the engine and
            // steering; the second callback restarts the captain with true as its second argument.
            CaptureColony = new CapturerColony(model, this.data.capturerData,side, () =>
            {
                capitan.Deactivate();

                if (Kind != "frig")
                {
                    engine.Disable();
                    navigator.Deactivate();
                }
            },
            () =>
            {
                capitan.Activate(Side, true);
            });
        }

        /// <summary>
        /// Only drops references and the onRelease subscribers; it calls no Deactivate or Destroy
        /// on the parts.
        /// </summary>
        public void Dispose()
        {
            navigator = null;
            masterCannons = null;
            render = null;
            CaptureColony = null;
            engine = null;
            fire = null;
            Health = null;
            data = null;
            capitan = null;
            stats = null;
            onHealthChange = null;
            onRelease = null;
        }

        /// <summary>
        /// Deactivate runs first, so the ship is unregistered and its parts are stopped before they
        /// are destroyed. The GameObject goes last, and only if the Transform still exists.
        /// </summary>
        public void Destroy()
        {
            Deactivate();
            engine?.Destroy();
            CaptureColony?.Destroy();
            render?.Destroy();
            masterCannons?.Destroy();
            navigator?.Destory();
            Parts.ForEach(x => x.Owner = null);
            Parts.Clear();

            fire?.Destroy();

            capitan?.Destroy();

            onHealthChange?.Dispose();

            if (Transform != null)
            {
                GameObject.Destroy(Transform.gameObject);
            }
        }

        /// <summary>
        /// Forcing the value to zero fires the health subscription even when the value would not
        /// otherwise change; the IsDie check skips ships already at zero.
        /// </summary>
        public void Die()
        {
            if (!IsDie)
            {
                Health.Amount.SetValueAndForceNotify(0);
            }
        }

        public bool IsActive { get; private set; }

        /// <summary>
        /// Repeated calls do nothing while the ship is active.
        /// </summary>
        public void Activate()
        {
            if (IsActive)
                return;
            IsActive = true;
            ObjectCollect.Registry(this);
            // A ship in None restarts from scratch: health returns to startAmount, and the
            // captain, cannons and capturer start only after the spawn animation ends, and only if
            // the ship did not die in the meantime. Any other state resumes the parts at once.
            if (state == State.None)
            {
                Health.Amount.Value = data.healthData.startAmount;
                render.Reset();
                render.Spawn(() =>
                {
                    if (state != State.Die)
                    {
                        state = State.Life;

                        // The captain's second argument is false only for the "pyro" kind.
                        capitan.Activate(Side, Kind != "pyro");
                        masterCannons.Activate(Side);
                        CaptureColony.Activate();
                    }
                });
                state = State.Spawn;
            }
            else
            {
                capitan.Activate(Side, Kind != "pyro");
                masterCannons.Activate(Side);
                CaptureColony.Activate();
                fire?.Activate();
            }
        }

        /// <summary>
        /// Every part call is null-conditional, so this can run after Dispose has cleared the
        /// parts.
        /// </summary>
        public void Deactivate()
        {
            IsActive = false;
            ObjectCollect.Unregistry(this);
            fire?.Deactivate();
            engine?.Disable();
            navigator?.Deactivate();
            capitan?.Deactivate();
            masterCannons?.Deactivate();
            CaptureColony?.Deactivate();
        }

        /// <summary>
        /// Box centred on the ship, sized from the steering body's X and Z sizes, with a height of
        /// 1.
        /// </summary>
        public Bounds WalkSize => new Bounds(Transform.position, new Vector3(data.steerData.sizeXBody, 1, data.steerData.sizeZBody));

        public Side Side { get; private set; }
        public HashSet<string> tags { get; }

        public void SetParent(Transform parent)
        {
        }

        public Stats GetStats()
        {
            return stats;
        }

        /// <summary>
        /// Repairer calls this once per interval for each ship in range.
        /// </summary>
        public void Repair(float amount)
        {
            Health.Increase(amount);
        }

        /// <summary>
        /// True when the health fraction is at or below zero.
        /// </summary>
        public bool IsDie => Health.Amount01 <= 0;
    }
}
