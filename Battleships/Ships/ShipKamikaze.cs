/*
 * Runs a boat that carries a bomb. It spawns, moves along its side's forward axis, and explodes
 * either when its health reaches zero or when its captain ends the run. The constructor wires
 * health, impacts and fire the same way as the regular ship, connects steering results to the
 * engine, and connects the captain's start callback to the engine and steering. Both death paths
 * explode the bomb, deactivate the boat and play the death animation; the boat is then returned
 * through onRelease with its state reset, or destroyed. Activate and Deactivate register and
 * unregister it with ObjectCollect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Battleships.Bombs;
using Battleships.Cannons;
using Battleships.Modes;
using Gamemaker;
using Gamemaker.Misc;
using Helpers;
using UnityEngine;
using UniRx;

namespace Battleships.Ships {
    public class ShipKamikaze : IShip
    {
        private enum State { None, Spawn, Life, Die }

        [Serializable]
        public class ShipKamikazeData
        {
            [CopyDeep]
            public Engine.EngineData engineData;
           
            [CopyDeep]
            public SteerKamikaze.SteerKamikazeData steerData;
            [CopyDeep]
            public Bomb.BombData bombData;
           
            [CopyDeep]
            public Health.HealthData healthData;
           
            [CopyDeep]
            public CapitanKamikaze.CapitanKamikazeData capitanKamikazeData;
            
            public Fire.FireData fireData;

            /// <summary>
            /// Only X and Z are used by WalkSize; the height is replaced by 1.
            /// </summary>
            public Vector3 boundsSize = new Vector3(0.5f, 0.5f, 0.5f);
        }

        private ShipKamikazeData data;

        #region IShip

        public int ID { get; private set; }

        public Transform Transform { get; }

        public string Kind { get; private set; }

        #endregion

        private Engine engine;
        private Bomb bomb;
        private CapitanKamikaze capitan;
        private Steer navigator;

        private Fire fire;

        public Health Health { get; private set; }

        private ShipKamikazeRender render;
        private State state;

        private IDisposable healthDisp;

        public bool IsActive { get; private set; }

        public event System.Action onRelease;

        public ShipKamikaze(GameObject model, ShipKamikazeData data, Side side, bool collectStats = false)
        {
            ID = GameInfo.GetUniqueID();
            Kind = "kamikaze";

            tags = new HashSet<string>();
            tags.Add("ship");
            tags.Add(side.ToString());

            render = new ShipKamikazeRender(model, side);

            Side = side;
            Transform = model.GetComponent<Transform>();

            this.data = data;

            // The steering data is the caller's own object, not a copy, so setting
            // ignoreSideObstacle to the opposing side is visible to everything that shares that
            // data.
            this.data.steerData.ignoreSideObstacle = side == Side.First ? Side.Second : Side.First;

            bomb = new Bomb(ID, new BombRender(model), this.data.bombData);

            Parts = model.GetComponentsInChildren<PartObject>().ToList();
            Parts.ForEach(x => x.Owner = this);

            Health = new Health(data.healthData);
            // At zero health the bomb goes off before the death animation; the Die check stops
            // repeated zero notifications, including the forced one from Die, from setting it off
            // twice.
            healthDisp = Health.Amount.AsObservable().Subscribe(x =>
                {
                    if (x <= 0)
                    {
                        if (state != State.Die)
                        {
                            state = State.Die;
                            Deactivate();
                            bomb.StartExplosion();
                            render.Dead(() =>
                            {
                                // With a listener, the state goes back to None so the next
                                // Activate respawns the boat; otherwise the boat is destroyed.
                                if (onRelease != null)
                                {
                                    state = State.None;
                                    Deactivate();
                                    onRelease.Invoke();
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
                        // Health as a fraction of the maximum for display: 15 out of 60 shows as
                        // 0.25.
                        render.Health(x / Health.Max.Value);
                    }
                });


            var impacts = model.GetComponentsInChildren<ReceiveImpact>();
            foreach (var impact in impacts)
            {
                if (impact == null)
                    continue;
                // Works as on the regular ship: flame impacts light, feed or relight a fire whose
                // damage uses the mass of the impact that lit it, and other impacts subtract their
                // mass from health.
                impact.onImpact += (impactData) =>
                {
                    if (impactData.materialObject1 == "flame")
                    {
                        if (fire == null)
                        {
                            fire = new Fire(this.data.fireData);
                            fire.Activate(() => Health.Decrease(impactData.mass), () => render.Putout());
                            render.Arson();
                        }
                        else
                        {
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
            navigator = new SteerKamikaze(model, data.steerData);

            // The engine follows nextDirection while steering can move, and stops when it cannot.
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

            // The start callback gives the engine a target 100 units ahead along the side's axis
            // before steering takes over. A Side.First boat at (0, 0, 5) heads toward (0, 0, 105);
            // on any other side it heads toward (0, 0, -95).
            capitan = new CapitanKamikaze(model, this.data.capitanKamikazeData, () =>
            {
                if (Side == Side.First)
                {
                    engine.Enable(Transform.position + Vector3.forward * 100);
                    navigator.Activate(Vector3.forward, Vector3.left, Vector3.right);
                }
                else
                {
                    engine.Enable(Transform.position - Vector3.forward * 100);
                    navigator.Activate(-Vector3.forward, -Vector3.left, -Vector3.right);
                }
            },
            () =>
            {
                engine.Disable();
                navigator.Deactivate();

                bomb.StartExplosion();
                if (state != State.Die)
                {
                    state = State.Die;
                    Deactivate();
                    render.Dead(() =>
                    {
                        if (onRelease != null)
                        {
                            state = State.None;
                            onRelease.Invoke();
                        }
                        else
                        {
                            Destroy();
                        }
                    });
                }
            });
            // Passes the captain's detection value on to the render's balloon animation.
            capitan.onDetectEnemy += (x) =>
            {
                render?.DetectEnemy(x);
            };
        }

        /// <summary>
        /// Only drops references and the onRelease subscribers; nothing is deactivated or
        /// destroyed.
        /// </summary>
        public void Dispose()
        {
            navigator = null;
            render = null;
            bomb = null;
            engine = null;
            fire = null;
            Health = null;
            data = null;
            capitan = null;
            healthDisp = null;
            onRelease = null;
        }

        /// <summary>
        /// Deactivates and unregisters first, detaches the parts, and destroys the GameObject last
        /// if it still exists.
        /// </summary>
        public void Destroy()
        {
            Deactivate();
            engine.Destroy();
            render?.Destroy();
            bomb?.Destroy();
            capitan?.Destroy();
            navigator?.Destory();
            Parts.ForEach(x => x.Owner = null);
            Parts.Clear();

            fire?.Destroy();
            capitan?.Destroy();
            healthDisp?.Dispose();

            if (Transform != null)
            {
                GameObject.Destroy(Transform.gameObject);
            }
        }

        /// <summary>
        /// Forces a zero notification even when health is already zero; the Die state check in the
        /// subscription keeps the death sequence from repeating.
        /// </summary>
        public void Die()
        {
            Health.Amount.SetValueAndForceNotify(0);
        }

        /// <summary>
        /// Repeated calls do nothing while the boat is active. A boat in None respawns with
        /// startAmount health; any other state restarts the captain at once.
        /// </summary>
        public void Activate()
        {
            if (IsActive)
                return;
            IsActive = true;
            ObjectCollect.Registry(this);
            if (state == State.None)
            {
                Health.Amount.Value = data.healthData.startAmount;
                render.Reset();
                render.Spawn(() =>
                {
                    // A boat killed mid-spawn stays dead and its captain is not started.
                    if (state != State.Spawn)
                        return;
                    state = State.Life;
                    capitan.Activate(Side);
                });
                state = State.Spawn;
            }
            else
            {
                capitan.Activate(Side);
            }
        }

        /// <summary>
        /// Unlike the regular ship, the engine, navigator and captain are called without null
        /// checks, so they must still be set when this runs.
        /// </summary>
        public void Deactivate()
        {

            IsActive = false;
            ObjectCollect.Unregistry(this);

            fire?.Deactivate();

            engine.Disable();
            navigator.Deactivate();
            capitan.Deactivate();
        }

        /// <summary>
        /// Box centred on the boat, sized from boundsSize X and Z with a height of 1; the default
        /// gives 0.5 by 1 by 0.5.
        /// </summary>
        public Bounds WalkSize => new Bounds(Transform.position, new Vector3(data.boundsSize.x, 1, data.boundsSize.z));

        public Side Side { get; private set; }
        public HashSet<string> tags { get; }
        public List<PartObject> Parts { get; private set; }

        public void SetParent(Transform parent)
        {
        }

        /// <summary>
        /// Repairer calls this once per interval for each boat in range.
        /// </summary>
        public void Repair(float amount)
        {
            Health.Increase(amount);
        }

        public bool IsDie => Health.Amount01 <= 0;
    }
}
