/*
 * A melee weapon built on Weapon's state machine. It adds its own Ready and Firing states,
 * delivers the blow partway through the firing state, and returns to Ready when the attack time
 * ends. Character state flags passed to SetState select per-state settings, which drive the speed
 * modifier and the spread. Holding alt fire sets Continuous mode, which makes Ready re-enter
 * Firing at once, so attacks repeat without a Fire action.
 */
using Common.Data.Weapons;
using GameData.DomainObjects.StateSettings;
using GameData.DomainObjects.WeaponSystem;

namespace DorriRo.WeaponSystem
{
    /// <summary>
    /// Класс, описывающий оружие ближнего действия
    /// </summary>
    public class MeleeWeapon : Weapon
    {
        #region Fiels

        protected MeleeWeaponData weaponData;
        protected MeleeWeaponSettings weaponSettings;
        protected StateSettingsController<WeaponCharacterStateSettings, Common.Data.Characters.CharacterState> stateSettingsController;

        #endregion

        #region Properties

        /// <summary>
        /// A multiplier applied to the firing state's duration to get the delay before the blow
        /// lands.
        /// </summary>
        public float FireDelay
        {
            get { return weaponData.fireDelay; }
        }

        /// <summary>
        /// Read from the settings chosen by the most recent SetState call.
        /// </summary>
        public override float ModSpeed
        {
            get { return this.stateSettingsController.ActualSettings.speedMod; }
        }

        #endregion

        #region Construct / Destruct

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="content"> Ссылка на модуль со всеми ресурсами оружия </param>
        /// <param name="shooter"> Ссылка на владельца оружия</param>
        public MeleeWeapon(MeleeWeaponContent content, WeaponAdditionData additionData, IWeaponShooter shooter)
            : base(content, additionData, shooter)
        {
            this.weaponData = content.Data;
            this.weaponSettings = content.Settings;

            // Built from the per-character-state settings and switched on every SetState call.
            this.stateSettingsController = new StateSettingsController<WeaponCharacterStateSettings, Common.Data.Characters.CharacterState>(this.weaponSettings.characterStateSettings);

            // Added after the base constructor has already registered its own Ready and Firing
            // states under the same ids.
            sm.AddState(new ReadyMeleeWeaponState(this));
            sm.AddState(new FiringMeleeWeaponState(this));
        }

        #endregion

        #region IWeapon

        public override void SetState(int flags, bool forceSet)
        {
            base.SetState(flags, forceSet);

            // The flags are reinterpreted as a CharacterState to select the active settings. Their
            // spread settings are then pushed into the shared Spread.
            this.stateSettingsController.SetState((Common.Data.Characters.CharacterState)flags);
            this.spread.Settings = this.stateSettingsController.ActualSettings.spreadSettings;
        }

        #endregion

        #region Methods

        public override void DoFire()
        {
            base.DoFire();

            this.FireBullet();
            this.shooter.OnWeaponFire(false);

            // Spread grows only after the bullet has left, so the current shot uses the spread
            // from before it.
            this.spread.AddSpreadPerShot();
        }

        #endregion

        #region ReadyWeaponState

        /// <summary>
        /// Класс, описывающий состояние ближнего ожидания оружия
        /// </summary>
        protected class ReadyMeleeWeaponState : ReadyWeaponState
        {
            #region Construct / Destuct

            /// <summary>
            /// Конструктор
            /// </summary>
            /// <param name="weapon"> Ссылка на оружие </param>
            public ReadyMeleeWeaponState(Weapon weapon) :
                base(weapon)
            {
            }

            #endregion

            #region Overrides

            public override void OnEnterOverride()
            {
                this.CheckTransition();
            }

            public override void Update()
            {
                this.CheckTransition();
            }

            protected override void CheckTransition()
            {
                // Either a Fire action or Continuous mode starts an attack. The check also runs on
                // entry, so returning to Ready with either one still set goes straight back to
                // Firing.
                if ((this.i.Actions & WeaponAction.Fire) != WeaponAction.EMPTY)
                {
                    this.SM.Transit(WeaponStateType.Firing);
                }
                else if (this.i.FireMode == WeaponFireMode.Continuous)
                {
                    this.SM.Transit(WeaponStateType.Firing);
                }
            }

            #endregion
        }

        #endregion

        #region FiringWeaponState

        /// <summary>
        /// Класс, описывающий состояние стрельбы оружия
        /// </summary>
        protected class FiringMeleeWeaponState : FiringWeaponState
        {
            #region Fields

            protected MeleeWeapon weapon;

            #endregion

            #region Construct / Destruct

            /// <summary>
            /// Конструктор
            /// </summary>
            /// <param name="weapon"> Ссылка на оружие </param>
            public FiringMeleeWeaponState(MeleeWeapon weapon) :
                base(weapon)
            {
                this.weapon = weapon;
            }

            #endregion

            #region Overrides

            public override void OnEnterOverride()
            {
                // Cleared on each entry, so every attack delivers at most one hit.
                this.bulletWasFired = false;

                this.CheckTransition();
            }

            public override void Update()
            {
                this.CheckTransition();
            }

            protected override void CheckTransition()
            {
                if (!this.bulletWasFired)
                {
                    // For example, an attack time of 0.8 s with multiplier 1 and a FireDelay of
                    // 0.5 delivers the hit 0.4 s after the state started.
                    float elapsedTime = this.StateDuration * this.weapon.FireDelay;

                    if (UnityEngine.Time.time >= this.stateStartTime + elapsedTime)
                    {
                        this.weapon.DoFire();

                        this.bulletWasFired = true;
                    }
                }

                // This check runs regardless of the hit, so a FireDelay above 1 ends the attack
                // before the hit fires.
                if (UnityEngine.Time.time >= this.stateEndTime)
                {
                    this.SM.Transit(WeaponStateType.Ready);
                }
            }

            #endregion
        }

        #endregion
    }
}
