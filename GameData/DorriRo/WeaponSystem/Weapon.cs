/*
 * A base weapon driven by a finite state machine keyed by WeaponStateType. Each frame, Update
 * derives the fire mode from the queued actions, ticks the machine, advances the alt-mode charge
 * and updates the spread. Callers queue input with AddAction and clear it with ResetActions or
 * StopActions. Every state records its start and end times on entry, using GetStateDuration, and
 * reports itself to the shooter. Activation and deactivation arrive as events, and FireBullet
 * takes bullets from pools named after the bullet type and sends their hits to the shooter.
 */
using Common.Data.Characters;
using Common.Data.Weapons;
using GameData.DomainObjects.WeaponSystem;
using DorriRo.Character.Avatars;
using DorriRo.Weapons;
using StateMachine;
using UnityEngine;
using Weapons.Fire;
using WeaponSystem.Shoots;

namespace DorriRo.WeaponSystem
{
    /// <summary>
    /// Класс, реализующий интерфейс IWeapon, описывающий оружие
    /// </summary>
    public abstract class Weapon : IWeapon, IWeaponSpreadData
    {
        #region Fields

        /// <summary>
        /// Changed only through the FireMode setter, which Update calls every frame.
        /// </summary>
        protected WeaponFireMode fireMode = WeaponFireMode.Normal;
        /// <summary>
        /// Shared with subclasses, which add per-shot growth and settings to it; Update ticks it
        /// every frame.
        /// </summary>
        protected Spread spread;

        protected readonly WeaponData data;
        protected WeaponAdditionData additionData;
        protected WeaponBulletData bulletData;

        protected IWeaponShooter shooter;
        /// <summary>
        /// Actions queued since the last reset. AddAction ORs flags in, so several can be pending
        /// at once.
        /// </summary>
        protected WeaponAction actions = WeaponAction.EMPTY;
        /// <summary>
        /// The previous action set, saved by ResetActions; IsFiring also checks it.
        /// </summary>
        protected WeaponAction lastActions = WeaponAction.EMPTY;

        /// <summary>
        /// Seconds spent in Continuous mode. It is capped at the data's charge time and zeroed
        /// whenever the mode is set to anything else.
        /// </summary>
        protected float altModeChargingTime = 0;

        /// <summary> Конечный автамат, отвечающий за логику поведения объекта </summary>
        protected IStateMachine<WeaponStateType> sm;

        #endregion

        #region Properties

        public IBulletsPoolRenderObject BulletsPool { get; set; }

        /// <summary>
        /// Starts as an empty lambda, so the setter can invoke it without a null check. It is
        /// raised only when the mode actually changes.
        /// </summary>
        public System.Action<WeaponFireMode> onFireModeChanged = (a) => { };

        public WeaponKind Kind
        {
            get { return this.data.weaponKind; }
        }

        public WeaponAction Actions
        {
            get { return this.actions; }
            set { this.actions = value; }
        }

        public WeaponAction LastActions
        {
            get { return this.lastActions; }
            set { this.lastActions = value; }
        }

        /// <summary>
        /// This is the machine's single current state id. The equality tests below match one state,
        /// while the &amp; tests match any state in a group.
        /// </summary>
        public WeaponStateType State
        {
            get { return this.sm.CurrentStateId; }
        }

        public bool IsReady
        {
            get { return this.State == WeaponStateType.Ready; }
        }

        public bool IsFiring
        {
            get
            {
                // Because && binds tighter than ||, this is true in Firing, in DryFiring while
                // Fire is queued, or in any state whenever the previous action set held Fire.
                return this.State == WeaponStateType.Firing || 
                    this.State == WeaponStateType.DryFiring && (this.actions & WeaponAction.Fire) != 0 || (this.lastActions & WeaponAction.Fire) != 0;
            }
        }

        public bool IsPreFiring
        {
            get { return this.State == WeaponStateType.PreFiring; }
        }

        public bool IsReloading
        {
            get { return (this.State & (WeaponStateType.Reloading | WeaponStateType.PreReloading | WeaponStateType.AfterReloading)) != 0; }
        }

        public bool IsRecharging
        {
            get { return (this.State & WeaponStateType.Recharging) != 0; }
        }

        public bool IsDeactivating
        {
            get { return (this.State & (WeaponStateType.Deactivating | WeaponStateType.Deactivated)) != 0; }
        }

        public bool IsDeactivated
        {
            get { return (this.State & WeaponStateType.Deactivated) != 0;}
        }

        public virtual bool IsOverheated
        {
            get { return false; }
        }

        public float Spread
        {
            get { return this.spread.CurrentSpread; }
        }

        public virtual float ReloadingProgress
        {
            get { return 1.0f; }
        }

        /// <summary>
        /// For example, 1 s in Continuous mode against a 2 s charge time gives 0.5. A charge time
        /// of 0 gives 0 instead of dividing by zero.
        /// </summary>
        public float AltModeChargeProgress
        {
            get { return this.data.altModeChargeTime > 0 ? this.altModeChargingTime / this.data.altModeChargeTime : 0f; }
        }

        public virtual string AimId
        {
            get { return ""; }
        }

        /// <summary>
        /// Subclasses override this; MeleeWeapon reads it from its state settings.
        /// </summary>
        public virtual float ModSpeed { get; private set; }


        /// <summary>
        /// These views come from GetData, so each is null unless the concrete weapon implements
        /// that interface. SpreadData is never null, because Weapon implements IWeaponSpreadData.
        /// </summary>
        public IWeaponAmmoData AmmoData
        {
            get { return this.GetData<IWeaponAmmoData>(); }
        }

        public IWeaponSpreadData SpreadData
        {
            get { return this.GetData<IWeaponSpreadData>(); }
        }

        public IWeaponRecoilData RecoilData
        {
            get
            {
                return this.GetData<IWeaponRecoilData>();
            }
        }

        public WeaponFireMode FireMode
        {
            get { return this.fireMode; }
            protected set
            {
                // While the weapon is activating, deactivating or deactivated, the setter returns
                // early and leaves both the mode and the charge untouched.
                if (!this.CanSetFireMode())
                {
                    return;
                }

                if (this.fireMode != value)
                {
                    this.fireMode = value;
                    this.onFireModeChanged(this.fireMode);
                }

                // This runs even when the mode did not change, so the charge is dropped as soon as
                // alt fire leaves the queued actions.
                if (this.fireMode != WeaponFireMode.Continuous)
                {
                    this.altModeChargingTime = 0;
                }
            }
        }

        #endregion

        #region Construct / Destruct

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="content"> Ссылка на модуль со всеми ресурсами оружия </param>
        /// <param name="shooter"> Ссылка на владельца оружия</param>
        public Weapon(WeaponContent content, WeaponAdditionData additionData, IWeaponShooter shooter)
        {
            this.data = content.Data;
            this.bulletData = content.BulletData;
            this.additionData = additionData;

            this.shooter = shooter;
            this.sm = new StateMachine.StateMachine<WeaponStateType>();

            this.spread = new Spread();
            // The spread starts scaled by the addition data's multiplier.
            this.spread.BaseMultiplier = additionData.SpreadMultiplier;
            
            // Registers the five base states; subclass constructors add more after this runs.
            this.sm.AddState(new DeactivatedWeaponState(this));
            this.sm.AddState(new ReadyWeaponState(this));
            this.sm.AddState(new ActivatingWeaponState(this));
            this.sm.AddState(new DeactivatingWeaponState(this));
            this.sm.AddState(new FiringWeaponState(this));
        }

        public virtual void Destroy()
        {
        }

        #endregion

        #region SM Events

        /// <summary>
        /// Marker events that carry no data; WeaponStateBase.OnEvent tells them apart by type.
        /// </summary>
        protected class ActivateSMEvent : SMEvent
        {
        }

        protected class DeactivateSMEvent : SMEvent
        {
        }

        protected class StopSMEvent : SMEvent
        {
        }

        #endregion

        #region Class WeaponStateBase

        /// <summary>
        /// Класс, реализующий интерфейс ISMState, описывающий поведение оружия
        /// </summary>
        public abstract class WeaponStateBase : ISMState<WeaponStateType>, IWeaponStateData
        {
            #region Fields

            /// <summary>
            /// A back-reference to the owning weapon, used for durations, actions and
            /// notifications.
            /// </summary>
            protected Weapon i;
            protected float stateStartTime;
            protected float stateEndTime;
            #endregion

            #region Properties

            public abstract WeaponStateType Id { get; }

            public WeaponStateType State { get { return this.Id; } }
            public float StateDuration
            {
                get { return this.i.GetStateDuration(this.Id); }
            }

            /// <summary>
            /// For example, 0.3 s into a 0.6 s state gives 0.5. A state with an infinite duration
            /// has an infinite end time, so its progress stays 0.
            /// </summary>
            public float StateProgress
            {
                get { return Mathf.Clamp01((Time.time - this.stateStartTime) / (this.stateEndTime - this.stateStartTime)); }
            }

            protected float StateStartTime {get { return this.stateStartTime; } }
            protected float StateEndTime { get { return this.stateEndTime; } }

            /// <summary> Указатель на конечный автомат, управляющий состоянием </summary>
            public IStateMachine<WeaponStateType> SM { get; set; }

            #endregion

            #region Constructors

            public WeaponStateBase(Weapon weapon)
            {
                this.i = weapon;
            }

            #endregion

            #region Methods

            /// <summary>
            /// Метод вызывается перед входом в состояние
            /// </summary>
            public void OnEnter()
            {
                // The start time is backdated by the start progress. A duration of 1 s with
                // progress 0.25 gives a start of now - 0.25 and an end of now + 0.75. The base
                // progress is 0, so a state normally starts now.
                var duration = i.GetStateDuration(Id);
                var prog = i.GetStateStartProgress(Id);

                stateStartTime = Time.time - duration * prog;
                stateEndTime = stateStartTime + duration;

                // The shooter is told before OnEnterOverride runs, so any transition made from the
                // override reaches the shooter after this one.
                i.NotifyStateChanged(this);

                this.OnEnterOverride();
            }

            /// <summary>
            /// Метод вызывается каждый фрейм, когда конечный автомат находится в состоянии
            /// </summary>
            public virtual void Update()
            {
            }

            /// <summary>
            /// Метод вызывается перед выходом из состояния
            /// </summary>
            public virtual void OnLeave()
            {
            }

            /// <summary>
            /// Метод вызывается в любой момент, когда происходит событие
            /// </summary>
            /// <param name="ev"> Ссылка на событие </param>
            public virtual void OnEvent(SMEvent ev)
            {
                // Stop returns to Ready from any state that keeps this handler. That includes
                // Deactivated, which overrides only the activate and deactivate hooks.
                if (ev is ActivateSMEvent)
                {
                    this.OnWeaponActivate();
                }
                else if (ev is DeactivateSMEvent)
                {
                    this.OnWeaponDeactivate();
                }
                else if (ev is StopSMEvent)
                {
                    this.SM.Transit(WeaponStateType.Ready);
                }
            }

            public virtual void OnEnterOverride()
            {
            }

            /// <summary>
            /// Ignored by default; only the Deactivated state reacts to activation.
            /// </summary>
            protected virtual void OnWeaponActivate()
            {
            }

            /// <summary>
            /// Any state that keeps this starts deactivating, cutting short whatever it was doing.
            /// </summary>
            protected virtual void OnWeaponDeactivate()
            {
                this.SM.Transit(WeaponStateType.Deactivating);
            }

            protected virtual void CheckTransition()
            {
            }

            #endregion
        }

        #endregion

        #region Class ReadyWeaponState

        public class ReadyWeaponState : WeaponStateBase
        {
            public override WeaponStateType Id { get { return WeaponStateType.Ready; } }
            public ReadyWeaponState(Weapon weapon) : base(weapon) {}

            public override void Update()
            {
                // Only the Fire flag starts an attack here; MeleeWeapon's Ready also reacts to
                // Continuous mode.
                if ((i.Actions & WeaponAction.Fire) != WeaponAction.EMPTY)
                {
                    this.SM.Transit(WeaponStateType.Firing);
                }
            }
        }

        #endregion

        #region ActivatingWeaponState

        protected class ActivatingWeaponState : WeaponStateBase
        {
            public override WeaponStateType Id { get { return WeaponStateType.Activating; } }
            public ActivatingWeaponState(Weapon weapon) : base(weapon){}

            public override void Update()
            {
                // Leaves once the activating time has passed, measured from the times set in
                // OnEnter.
                if (Time.time >= stateEndTime)
                {
                    this.SM.Transit(WeaponStateType.Ready);
                }
            }
        }

        #endregion

        #region DeactivatingWeaponState

        protected class DeactivatingWeaponState : WeaponStateBase
        {
            public override WeaponStateType Id { get { return WeaponStateType.Deactivating; } }
            public DeactivatingWeaponState(Weapon weapon) : base(weapon) {}

            public override void Update()
            {
                // Deactivated has an infinite duration and no Update, so the weapon stays there
                // until an Activate event arrives.
                if (Time.time >= stateEndTime)
                {
                    this.SM.Transit(WeaponStateType.Deactivated);
                }
            }
        }

        #endregion

        #region DeactivatedWeaponState

        protected class DeactivatedWeaponState : WeaponStateBase
        {
            public override WeaponStateType Id { get { return WeaponStateType.Deactivated; } }
            public DeactivatedWeaponState(Weapon weapon) : base(weapon) {}

            protected override void OnWeaponActivate()
            {
                // Activation is accepted only from this state and starts the Activating timer.
                this.SM.Transit(WeaponStateType.Activating);
            }

            /// <summary>
            /// Left empty, so a repeated deactivate does not restart Deactivating.
            /// </summary>
            protected override void OnWeaponDeactivate()
            {
            }
        }

        #endregion

        #region FiringWeaponState

        protected class FiringWeaponState : WeaponStateBase
        {
            /// <summary>
            /// Lets subclasses fire once per entry. This base state has no Update of its own and
            /// stays until something transits it.
            /// </summary>
            protected bool bulletWasFired = false;

            public override WeaponStateType Id { get { return WeaponStateType.Firing; } }
            public FiringWeaponState(Weapon weapon) : base(weapon) {}
        }

        #endregion

        #region IWeapon Methods

        public virtual void Update()
        {
            // Alt fire in the queued actions selects Continuous mode, otherwise Normal. The setter
            // may ignore this during the activation phases.
            this.FireMode = ((this.actions & WeaponAction.ALT_FIRE) != 0) ? WeaponFireMode.Continuous : WeaponFireMode.Normal;

            // The machine runs after the mode is set, so the states see this frame's mode.
            this.sm.Update();

            if (this.FireMode == WeaponFireMode.Continuous)
            {
                // Adds frame time until the cap is reached, then snaps to it. With a 1 s cap and
                // 0.3 s frames the value goes 0.3, 0.6, 0.9, 1.2, then 1.0, so the progress can
                // read above 1 for one frame.
                if (this.altModeChargingTime < this.data.altModeChargeTime)
                {
                    this.altModeChargingTime += Time.deltaTime;
                }
                else
                {
                    this.altModeChargingTime = this.data.altModeChargeTime;
                }
            }

            this.spread.Update();
        }

        /// <summary>
        /// A hook for character state flags; the base weapon ignores them.
        /// </summary>
        public virtual void SetState(int flags, bool forceSet) { }

        public virtual void FixedUpdate()
        {
        }

        public virtual void DoFire()
        {
        }

        public void AddAction(WeaponAction weaponAction)
        {
            // Flags accumulate until ResetActions or StopActions clears them.
            this.actions |= weaponAction;
        }

        public void StopActions()
        {
            this.lastActions = WeaponAction.EMPTY;
            this.actions = WeaponAction.EMPTY;
            // Besides clearing both action sets, this sends most states back to Ready.
            this.sm.SendEvent(new StopSMEvent());
        }

        public void ResetActions()
        {
            // Keeps the current set for one more step, so checks such as IsFiring still see it
            // after the reset.
            this.lastActions = this.actions;
            this.actions = WeaponAction.EMPTY;
        }

        public void Activate()
        {
            this.sm.SendEvent(new ActivateSMEvent());
        }

        public void Deactivate()
        {
            this.sm.SendEvent(new DeactivateSMEvent());
        }

        public virtual void SynchronizeWeaponState(WeaponInfo weaponInfo)
        {
            // The network state number is cast straight to a state id. Transit is called only when
            // the id differs from the current one.
            WeaponStateType stateId = (WeaponStateType)weaponInfo.state;

            if (this.sm.CurrentStateId != stateId)
            {
                this.sm.Transit(stateId);
            }
        }

        #endregion

        #region Methods

        public delegate void FireEventDelegate(WeaponBulletData bulletData, float spread);

        /// <summary>
        /// The activation phases use the raw data times, and the three attack phases are scaled: an
        /// attackTime of 0.5 s with multiplier 1.2 gives 0.6 s. Every other state gets positive
        /// infinity, so it never ends by time.
        /// </summary>
        public virtual float GetStateDuration(WeaponStateType state)
        {
            switch (state)
            {
                case WeaponStateType.Activating:
                    return this.data.activatingTime;

                case WeaponStateType.Deactivating:
                    return this.data.deactivatingTime;

                case WeaponStateType.Firing:
                    return this.data.attackTime * additionData.AttackTimeMultiplier;

                case WeaponStateType.PreFiring:
                    return this.data.preAttackTime * additionData.AttackTimeMultiplier;

                case WeaponStateType.AfterFiring:
                    return this.data.afterAttackTime * additionData.AttackTimeMultiplier;
            }

            return float.PositiveInfinity;
        }
        public void NotifyStateChanged(IWeaponStateData stateData)
        {
            this.shooter.OnWeaponStateChanged(stateData);
        }

        /// <summary>
        /// The fraction of a state treated as already elapsed on entry. It is 0 here, so every
        /// state starts fresh unless a subclass overrides this.
        /// </summary>
        protected virtual float GetStateStartProgress(WeaponStateType state)
        {
            return 0;
        }

        protected virtual bool CanSetFireMode()
        {
            return (this.State & (WeaponStateType.Activating | WeaponStateType.Deactivating | WeaponStateType.Deactivated)) == 0;
        }
        /// <summary>
        /// A plain cast of this weapon, which returns null when the weapon does not implement T.
        /// </summary>
        private T GetData<T>() where T : class
        {
            return this as T;
        }

        #endregion

        #region Fire Methods

        protected virtual void FireBullet()
        {
            // Bullets start from the shooter's attack position and direction, not from the weapon.
            Vector3 firePosition = this.shooter.AttackPosition;
            Quaternion fireRotation = this.shooter.AttackDirection;

            // A new Hit for each shot is handed to Fly and collects what this shot strikes.
            Hit hit = new Hit();
            // Pools are looked up by the bullet type's enum name.
            IBulletPool pool = BulletsPool.GetBulletsPool(this.bulletData.bulletType.ToString());

            switch (this.bulletData.bulletType)
            {
                case BulletType.SHOTGUN:
                    var secondaryPool = this.BulletsPool.GetBulletsPool(BulletType.PELLET.ToString());
                    var secondaryBullets = new System.Collections.Generic.List<IBullet>();
                    // For example, a bulletsCount of 8 takes 7 pellets from the PELLET pool.
                    // Pellets the pool cannot supply are skipped, and a count of 1 or less takes
                    // none.
                    for (int i = 0; i < this.bulletData.bulletsCount - 1; i++)
                    {
                        var secondaryBullet = secondaryPool.GetBullet();
                        if (secondaryBullet != null)
                        {
                            secondaryBullets.Add(secondaryBullet);
                        }
                    }

                    var targetBullet = pool.GetBullet();
                    if (targetBullet != null)
                    {
                        // The pellets travel on the main bullet's configuration, so only the main
                        // bullet is launched here.
                        targetBullet.SetConfiguration(firePosition, fireRotation, this.bulletData.distance, this.bulletData.force, 1.0f, spread.CurrentSpread, data.damageCurve, 0.0f, 0.0f, true, OnBulletHit, secondaryBullets);
                        targetBullet.Fly(hit);
                    }
                    break;

                case BulletType.ROCKET:
                    //Raycast for rocket
                    RaycastHit hitInfo;

                    Vector3 directPosition = this.shooter.WeaponFirePosition;

                    Ray ray = new Ray(firePosition, fireRotation * Vector3.forward);

                    // Casts a ray from the attack position for up to 1000 units with a fixed layer
                    // mask. On a hit, the rocket is turned from the weapon fire point toward the
                    // hit point; otherwise it keeps the attack direction.
                    if (Physics.Raycast(ray, out hitInfo, 1000f, -538968065))
                    {
                        fireRotation = Quaternion.LookRotation(hitInfo.point - directPosition);
                    }

                    //Rotating only rocket, others strai
                    var rocket = pool.GetBullet();

                    if (rocket != null)
                    {
                        // Rockets start at the weapon fire point and, unlike the other bullets,
                        // carry a splash radius and a splash damage multiplier.
                        rocket.SetConfiguration(directPosition, fireRotation, this.bulletData.distance, this.bulletData.force,
                            1.0f, spread.CurrentSpread, data.damageCurve, data.maxSplashRadius, data.splashDamageMult, false, OnBulletHit, null);

                        rocket.Fly(hit);
                    }
                    break;

                default:
                    var defaultBullet = pool.GetBullet();
                    if (defaultBullet != null)
                    {
                        defaultBullet.SetConfiguration(firePosition, fireRotation, this.bulletData.distance, this.bulletData.force, 1.0f, spread.CurrentSpread, data.damageCurve, 0.0f, 0.0f, true, OnBulletHit, null);
                        defaultBullet.Fly(hit);
                    }
                    break;
            }
        }

        /// <summary>
        /// Passed as a callback to each bullet, so hits reach the shooter.
        /// </summary>
        private void OnBulletHit(IHit hit)
        {
            this.shooter.OnBulletHit(hit);
        }
        #endregion
    }
}
