/*
 * Extends the machine gun with a spin-up and spin-down around sustained fire. PreFiring winds up,
 * DryFiring fires at the Firing-state interval while the trigger is held, and AfterFiring winds
 * down before Ready. Continuous fire mode keeps the barrel cycling without a trigger press.
 * Switching between winding up and winding down carries the progress across through the two
 * StartProgress properties, which GetStateStartProgress hands to the base class.
 */
using UnityEngine;
using Common.Data.Weapons;
using GameData.DomainObjects.WeaponSystem;

namespace DorriRo.WeaponSystem
{
    public class HeavyMachineGunWeapon : MachineGunWeapon
    {
        /// <summary>
        /// When AfterFiring switches back to PreFiring, it sets this so that the spin-up resumes
        /// from the matching point instead of from zero.
        /// </summary>
        public float PreFiringStartProgress { get => preFiringStartProgress; set => preFiringStartProgress = value; }
        public float AfterFiringStartProgress { get => afterFiringStartProgress; set => afterFiringStartProgress = value; }

        private float preFiringStartProgress;
        private float afterFiringStartProgress;

        public HeavyMachineGunWeapon(GunWeaponContent settings, WeaponAdditionData additionData, IWeaponShooter shooter) : 
                              base(settings, additionData, shooter)
        {
            // These are registered after the states added by the base constructors.
            sm.AddState(new ReadyHeavyMachineGunWeaponState(this));
            sm.AddState(new PreFiringHeavyMachineGunWeaponState(this));
            sm.AddState(new DryFiringHeavyMachineGunWeaponState(this));
            sm.AddState(new AfterFiringHeavyMachineGunWeaponState(this));
        }

        protected override float GetStateStartProgress(WeaponStateType state)
        {
            switch (state)
            {
                case WeaponStateType.PreFiring:
                    return preFiringStartProgress;
                case WeaponStateType.AfterFiring:
                    return afterFiringStartProgress;
            }
			
            return base.GetStateStartProgress(state);
        }

        protected class ReadyHeavyMachineGunWeaponState : ReadyGunWeaponState
        {
            public ReadyHeavyMachineGunWeaponState(GunWeapon weapon) : base(weapon)
            {
            
            }
		
            public override void Update()
            {
                // In Continuous mode the weapon spins up without a fire action, as long as the
                // clip has ammo. Otherwise the normal ready rules apply.
                if (weapon.FireMode == WeaponFireMode.Continuous)
                {
                    if (weapon.AmmoData.AmmoInClip > 0)
                    {
                        SM.Transit(WeaponStateType.PreFiring);
                        return;
                    }
                
                }
			
                base.Update();
            }
        }
	
        protected class PreFiringHeavyMachineGunWeaponState : PreFiringGunWeaponState
        {
            protected HeavyMachineGunWeapon weapon;
		
            public PreFiringHeavyMachineGunWeaponState(HeavyMachineGunWeapon weapon) : base(weapon)
            {
                this.weapon = weapon;
            }

            public override void OnEnterOverride()
            {
                // Cleared on entry, so a value set by AfterFiring applies to that one transition
                // only.
                weapon.PreFiringStartProgress = 0;
				
                CheckTransition();
            }

            public override void Update()
            {
                CheckTransition();
            }

            protected override void CheckTransition()
            {
                // Releasing fire mid-spin-up, outside Continuous mode, winds down from the
                // mirrored point. Example: spin-up 30% done makes the spin-down start at 70%.
                if ((weapon.Actions & WeaponAction.Fire) == 0 && weapon.FireMode != WeaponFireMode.Continuous)
                {
                    weapon.AfterFiringStartProgress = 1f - StateProgress;
                    SM.Transit(WeaponStateType.AfterFiring);
                }
                else if (Time.time >= stateEndTime)
                {
                    if ((weapon.Actions & WeaponAction.Fire) == 0)
                    {
                        if (weapon.FireMode == WeaponFireMode.Continuous)
                        {
                            SM.Transit(WeaponStateType.DryFiring);
                        }
                        else
                        {
                            SM.Transit(WeaponStateType.AfterFiring);
                        }
                    }
                    else
                    {
                        SM.Transit(WeaponStateType.DryFiring);
                    }
                }
            }
        }
	
        protected class DryFiringHeavyMachineGunWeaponState : WeaponStateBase
        {
            public override WeaponStateType Id => WeaponStateType.DryFiring;
            protected HeavyMachineGunWeapon weapon;
		
            private float firingEndTime;
		
            public DryFiringHeavyMachineGunWeaponState(HeavyMachineGunWeapon weapon) : base(weapon)
            {
                this.weapon = weapon;
            }

            public override void OnEnterOverride()
            {
                CheckTransition();
            }
		
            public override void Update()
            {
                CheckTransition();
            }

            protected override void CheckTransition()
            {
                // An empty clip always ends the cycle, even in Continuous mode.
                if (weapon.AmmoData.AmmoInClip <= 0)
                {
                    SM.Transit(WeaponStateType.AfterFiring);
                }
                else
                {
                    if ((weapon.Actions & WeaponAction.Fire) != 0)
                    {
                        // firingEndTime keeps its value between entries and starts at zero. The
                        // first shot, and any shot after a long enough pause, therefore fires
                        // immediately.
                        if (Time.time >= firingEndTime)
                        {
                            DoFire();
                        }
                    }
                    else
                    {
                        // In Continuous mode the state stays here without firing while fire is
                        // released, so a later press fires without another spin-up.
                        if (weapon.FireMode != WeaponFireMode.Continuous)
                        {
                            SM.Transit(WeaponStateType.AfterFiring);
                        }
                    }
                }
            }

            private void DoFire()
            {
                weapon.DoFire();
                // Shots are paced by the Firing-state duration. With 0.1 s, the next shot can come
                // 0.1 s after this one while fire is held.
                var firingDuration = weapon.GetStateDuration(WeaponStateType.Firing);
            
                firingEndTime = Time.time + firingDuration;
            }
        }
	
        protected class AfterFiringHeavyMachineGunWeaponState : WeaponStateBase
        {
            public override WeaponStateType Id => WeaponStateType.AfterFiring;
            protected HeavyMachineGunWeapon weapon;
		
            public AfterFiringHeavyMachineGunWeaponState(HeavyMachineGunWeapon weapon) : base(weapon)
            {
                this.weapon = weapon;
            }

            public override void OnEnterOverride()
            {
                weapon.AfterFiringStartProgress = 0;
            
                CheckTransition();
            }
		
            public override void Update()
            {
                CheckTransition();
            }

            protected override void CheckTransition()
            {
                if (Time.time >= stateEndTime)
                {
                    SM.Transit(WeaponStateType.Ready);
                }
                else if ((weapon.Actions & WeaponAction.Fire) != 0 || weapon.fireMode == WeaponFireMode.Continuous)
                {
                    if (weapon.AmmoData.AmmoInClip > 0)
                    {
                        weapon.PreFiringStartProgress = 1f - StateProgress;
                        SM.Transit(WeaponStateType.PreFiring);
                    }
                }
            }
        }
    }
}
