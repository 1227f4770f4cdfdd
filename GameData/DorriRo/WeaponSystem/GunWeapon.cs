/*
 * Runs an ammunition-based weapon through a timed state machine: ready, fire, recharge, and a
 * three-phase reload, with per-character-state aim, speed, spread and recoil settings. The
 * constructor builds clip and reserve counts from the weapon data plus attachment bonuses, then
 * registers the nested states. The states share the weapon's counters and call back into DoFire,
 * ReloadClip and Misfire. Update cools the overheat counter and lets recoil recover. SetState
 * swaps the active settings into the spread and recoil objects.
 */
using UnityEngine;
using StateMachine;
using Common;
using Common.Data.Weapons;
using Common.Data.Characters;
using GameData.DomainObjects.StateSettings;
using GameData.DomainObjects.WeaponSystem;

namespace DorriRo.WeaponSystem
{
	public abstract class GunWeapon : Weapon, IWeaponAmmoData, IWeaponRecoilData
	{
		/// <summary>
		/// Reports overheated once this many shots have fired with no gap longer than
		/// coolingDownTime (see Update). For example, with overheatShotCount 5, the fifth rapid
		/// shot already reports true to OnWeaponFire.
		/// </summary>
		public override bool IsOverheated => warmingUpShotCount >= weaponSettings.overheatShotCount;
		public override string AimId => stateSettingsController.ActualSettings.aimId;
		public Vector2 RecoilAngleOffset => recoil.CurrentAngleOffset;
		public Vector2 RecoilAngleDelta => recoil.CurrentAngleDelta;
		
		public int AmmoInClip => ammoInClip;
		/// <summary>
		/// Capacity and reserve include attachment bonuses from additionData, so they can differ
		/// between two copies of the same weapon.
		/// </summary>
		public int ClipCapacity => weaponData.clipCapacity + additionData.ClipAmmo;
		public int TotalAmmo => totalAmmoCount;
		public int MaxAmmo => weaponData.maxAmmoCount + additionData.TotalAmmo;
		
		public override float ModSpeed => stateSettingsController.ActualSettings.speedMod;
		
		public bool AutoReload => stateSettingsController.ActualSettings.autoReload;
		public bool ResetAltModeOnRecharching => weaponData.resetAltModeOnRecharge;
		public bool ResetReloadingOnFire => weaponData.resetReloadingOnFire;
		/// <summary>
		/// The base attack time is scaled by the attachment multiplier. Firing uses it as the
		/// earliest moment a fresh trigger press may fire again.
		/// </summary>
		public float MinAttackTime => ((Common.Data.Weapons.WeaponData) weaponData).minAttackTime * additionData.AttackTimeMultiplier;
		
		protected Common.Data.Weapons.GunWeaponData weaponData;
		protected GunWeaponSettings weaponSettings;
		
		protected int ammoInClip;
		protected int totalAmmoCount;
		
		protected Recoil recoil;
		
		protected StateSettingsController<GunWeaponCharacterStateSettings, CharacterState> stateSettingsController;

		protected int warmingUpShotCount;

		protected float startShotTime;
		
		public GunWeapon(GunWeaponContent content, WeaponAdditionData additionData, IWeaponShooter shooter) : 
                         base(content, additionData, shooter)
		{
			weaponData = content.Data;
			weaponSettings = content.Settings;
			
			// ClipCapacity and MaxAmmo read weaponData, so these must come after weaponData is
			// assigned. The weapon starts with a full clip and a full reserve.
			ammoInClip = ClipCapacity;
			totalAmmoCount = MaxAmmo;
			
			recoil = new Recoil();
			
			stateSettingsController = new StateSettingsController<GunWeaponCharacterStateSettings, CharacterState>(weaponSettings.characterStateSettings);

			sm.AddState(new ReadyGunWeaponState(this));
			sm.AddState(new PreFiringGunWeaponState(this));
			sm.AddState(new FiringGunWeaponState(this));
			sm.AddState(new RechargingGunWeaponState(this));
			sm.AddState(new PreReloadingGunWeaponState(this));
			sm.AddState(new ReloadingGunWeaponState(this));
			sm.AddState(new AfterReloadingGunWeaponState(this));
		}

		/// <summary>
		/// Fills the reserve first, up to MaxAmmo. If includeClip is set, whatever is left of count
		/// then tops up the clip. The return value is the number of rounds actually added. Example:
		/// MaxAmmo 90, reserve 80, count 15, clip 25 of 30 adds 10 to the reserve and 5 to the
		/// clip, and returns 15.
		/// </summary>
		public int AddAmmo(int count, bool includeClip)
		{
			int addedAmmoCount = MaxAmmo - totalAmmoCount;

			if (addedAmmoCount > count)
				addedAmmoCount = count;

			totalAmmoCount += addedAmmoCount;

			int addedClipCapacity = 0;
			
			if (includeClip)
			{
				addedClipCapacity = ClipCapacity - ammoInClip;

				if (addedClipCapacity > count - addedAmmoCount)
					addedClipCapacity = count - addedAmmoCount;
				
				ammoInClip += addedClipCapacity;
			}
			
			return addedAmmoCount + addedClipCapacity;
		}
		
		public override void Update()
		{
			base.Update();

			recoil.Update();
			
			// The warm-up counter resets only after a full coolingDownTime has passed since the
			// last shot. Continuous fire keeps building it.
			if (Time.time > startShotTime + weaponSettings.coolingDownTime)
				warmingUpShotCount = 0;
		}

		/// <summary>
		/// Callers check AmmoInClip &gt; 0 before entering firing, because this method decrements
		/// without a check. The counter rises before OnWeaponFire so that the overheat flag
		/// includes this shot.
		/// </summary>
		public override void DoFire()
		{
			startShotTime = Time.time;

			warmingUpShotCount++;
			
			ammoInClip--;

			FireBullet();
			
			shooter.OnWeaponFire(IsOverheated);

			recoil.AddRecoilPerShot();
			spread.AddSpreadPerShot();
		}

		public void Misfire()
		{
			shooter.OnWeaponMisfire();
		}
		
		public void ReloadClip()
		{
			var addAmmoCount = 0;
			// Attachments may replace the weapon's own reloading type, but only when
			// OverrideReloadingType is set.
			var reloadingType = additionData.OverrideReloadingType ? 
				                additionData.ReloadingType :
				                weaponData.reloadingType;
			
			// A clip reload fills the whole gap at once. Any other type loads one round per call,
			// and the Reloading state repeats until the clip is full or the reserve is empty.
			if (reloadingType == ReloadingType.ClipReload)
			{
				addAmmoCount = ClipCapacity - ammoInClip;
			}
			else
			{
				if (ammoInClip < ClipCapacity)
					addAmmoCount = 1;
			}
				
			// The reserve caps the load. Example: clip 12 of 30 with 10 in reserve loads 10,
			// leaving the clip at 22 and the reserve at 0.
			if (addAmmoCount > totalAmmoCount)
				addAmmoCount = totalAmmoCount;
					
			ammoInClip += addAmmoCount;
			
			totalAmmoCount -= addAmmoCount;
		}
		
		public override void SetState(int flags, bool forceSet)
		{
			// The flags are read as CharacterState to pick the active settings. Spread and recoil
			// receive that selection immediately, so their targets change on the next update.
			stateSettingsController.SetState((CharacterState)flags);
			spread.Settings = stateSettingsController.ActualSettings.spreadSettings;
			recoil.Settings = stateSettingsController.ActualSettings.recoilSettings;
		}

		public void RecoilReset()
		{
			recoil.Reset();
		}

		public override void SynchronizeWeaponState(WeaponInfo weaponInfo)
		{
			base.SynchronizeWeaponState(weaponInfo);

			// The counts are taken as given, without clamping to ClipCapacity or MaxAmmo.
			ammoInClip = weaponInfo.clipAmmo;
			totalAmmoCount = weaponInfo.totalAmmo;
		}
		
		public override float GetStateDuration(WeaponStateType state)
		{
			switch (state)
			{
				case WeaponStateType.PreReloading:		
					// All three reload phases scale by the attachment reload multiplier.
					// Recharging does not.
					return weaponData.preReloadTime * additionData.ReloadTimeMultiplier;
				case WeaponStateType.Reloading:			
					return weaponData.reloadTime * additionData.ReloadTimeMultiplier;
				case WeaponStateType.AfterReloading:	
					return weaponData.afterReloadTime * additionData.ReloadTimeMultiplier;
				case WeaponStateType.Recharging:	
					return weaponData.rechargeTime;
				default:
					return base.GetStateDuration(state);
			}
		}

		protected class ReadyGunWeaponState : ReadyWeaponState
		{
			protected GunWeapon weapon;

			public ReadyGunWeaponState(GunWeapon weapon) : base(weapon)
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

			/// <summary>
			/// A reload takes priority over firing. It needs ammo in reserve and room in the clip,
			/// and is triggered by an explicit Reload action or, with AutoReload, by an empty clip.
			/// </summary>
			protected override void CheckTransition()
			{
				var ammoData = weapon.AmmoData;

				if (ammoData.TotalAmmo > 0 && ammoData.AmmoInClip < ammoData.ClipCapacity)
				{
					if ((weapon.Actions & WeaponAction.Reload) != 0)
					{
						SM.Transit(WeaponStateType.PreReloading);
						return;
					}
					
					if (ammoData.AmmoInClip <= 0 && weapon.AutoReload)
					{
						SM.Transit(WeaponStateType.PreReloading);
						return;
					}
				}
				
				if ((weapon.Actions & WeaponAction.Fire) != 0)
				{
					if (ammoData.AmmoInClip > 0)
					{
						SM.Transit(WeaponStateType.PreFiring);
						return;
					}
					else if ((weapon.LastActions & WeaponAction.Fire) == 0)
					{
						if (ammoData.AmmoInClip <= 0 && ammoData.TotalAmmo <= 0)
						{
							weapon.Misfire();
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Exists only so that every shot passes through PreFiring. Subclasses can then insert a
		/// spin-up there.
		/// </summary>
		protected class PreFiringGunWeaponState : WeaponStateBase
		{
			public override WeaponStateType Id => WeaponStateType.PreFiring;
			
			public PreFiringGunWeaponState(GunWeapon weapon) : base(weapon)
			{
				
			}

			public override void OnEnterOverride()
			{
				SM.Transit(WeaponStateType.Firing);
			}
		}
		
		protected class FiringGunWeaponState : FiringWeaponState
		{
			protected GunWeapon weapon;
			
			public FiringGunWeaponState(GunWeapon weapon) : base(weapon)
			{
				this.weapon = weapon;
			}

			/// <summary>
			/// Exactly one shot is fired on entry. Staying in this state until stateEndTime fires
			/// nothing further on its own.
			/// </summary>
			public override void OnEnterOverride()
			{
				weapon.DoFire();
				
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
					SM.Transit(WeaponStateType.Recharging);
					return;
				}
					
				// A new press, not a held trigger, can fire again before the state ends, provided
				// MinAttackTime has passed since entry. Example: with MinAttackTime 0.1, a tap
				// 0.15 s after the previous shot re-enters PreFiring and fires.
				if ((weapon.Actions & WeaponAction.Fire) != 0)
				{
					if ((weapon.LastActions & WeaponAction.Fire) == 0)
					{
						if (Time.time >= stateStartTime + weapon.MinAttackTime)
						{
							if (weapon.AmmoData.AmmoInClip > 0)
							{
								SM.Transit(WeaponStateType.PreFiring);
							}
						}
					}
				}
			}
		}

		protected class RechargingGunWeaponState : WeaponStateBase
		{
			protected GunWeapon weapon;

			public override WeaponStateType Id => WeaponStateType.Recharging; 
				
			public RechargingGunWeaponState(GunWeapon weapon) : base(weapon)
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
				// When configured, the alt fire mode is forced back to Normal on every check while
				// recharging.
				if (weapon.ResetAltModeOnRecharching)
				{
					weapon.FireMode = WeaponFireMode.Normal;
				}
				
				if (Time.time >= stateEndTime)
				{
					SM.Transit(WeaponStateType.Ready);
				}
			}
		}

		protected class PreReloadingGunWeaponState : WeaponStateBase
		{
			protected GunWeapon weapon;

			public override WeaponStateType Id => WeaponStateType.PreReloading; 
			
			public PreReloadingGunWeaponState(GunWeapon weapon) : base(weapon)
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
				// With ResetReloadingOnFire and rounds still in the clip, pressing fire abandons
				// the reload. Otherwise the fire mode is held at Normal for the rest of the phase.
				if ((weapon.Actions & WeaponAction.Fire) != 0 && weapon.ResetReloadingOnFire && weapon.AmmoData.AmmoInClip > 0)
				{
					SM.Transit(WeaponStateType.PreFiring);
					return;
				}
				
				weapon.FireMode = WeaponFireMode.Normal;
				
				if (Time.time >= stateEndTime)
				{
					SM.Transit(WeaponStateType.Reloading);
				}
			}
		}
		
		protected class ReloadingGunWeaponState : WeaponStateBase
		{
			protected GunWeapon weapon;

			public override WeaponStateType Id => WeaponStateType.Reloading; 
			
			public ReloadingGunWeaponState(GunWeapon weapon) : base(weapon)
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
				if ((weapon.Actions & WeaponAction.Fire) != 0 && weapon.ResetReloadingOnFire && weapon.AmmoData.AmmoInClip > 0)
				{
					SM.Transit(WeaponStateType.PreFiring);
					return;
				}
				
				weapon.FireMode = WeaponFireMode.Normal;
				
				// Rounds are added only when the phase ends, so an interrupted reload loads
				// nothing. Single-round reloads cycle through Reloading again until the clip is
				// full or the reserve runs out.
				if (Time.time >= stateEndTime)
				{
					weapon.ReloadClip();

					var ammoData = weapon.AmmoData;
					
					if (ammoData.TotalAmmo == 0 || ammoData.AmmoInClip == ammoData.ClipCapacity)
					{
						SM.Transit(WeaponStateType.AfterReloading);
						return;
					}
					
					SM.Transit(WeaponStateType.Reloading);
				}
			}
		}

		protected class AfterReloadingGunWeaponState : WeaponStateBase
		{
			protected GunWeapon weapon;

			public override WeaponStateType Id => WeaponStateType.AfterReloading; 
			
			public AfterReloadingGunWeaponState(GunWeapon weapon) : base(weapon)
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
				weapon.FireMode = WeaponFireMode.Normal;
				
				if (Time.time >= stateEndTime)
				{
					SM.Transit(WeaponStateType.Ready);
				}
			}
		}
	}
}
