/*
 * Visual and audio side of a weapon: it wraps a model instance, hangs muzzle and shell effects on
 * the model's "Muzzle" and "Shell" children, and plays sounds from an audio source on the model.
 * FireEvent, MisfireEvent and SetWeaponState trigger effects and sounds. Update must run each
 * frame so the effects can time out. The model is hidden after construction and is shown or hidden
 * through the Enabled property.
 */
using Common.Data.Weapons;
using Common.Data.Items;
using Helpers;
using RTS;
using UnityEngine;
using GameData.DomainObjects.WeaponSystem;
using EffectSystem;
using SoundSystem;

namespace DorriRo.WeaponSystem {
	public abstract class WeaponAvatar : IWeaponAvatar
	{
		protected WeaponAvatarSettings settings;
		protected WeaponSoundSettings soundSettings;
		protected GameObject model;
		protected MuzzleFlash muzzleFlash;
		protected MuzzleSmoke muzzleSmoke;
		protected Shell shell;
		protected WeaponEffect shellSmoke;
		protected AudioSource audio;
		
		protected Transform muzzleTag;
		
		bool enabled = false;
		
		WeaponKind kind;
		
		public WeaponAvatar(WeaponAvatarSettings settings, WeaponSoundSettings soundSettings, GameObject modelInstance, WeaponKind kind)
		{
			this.settings = settings;
			this.soundSettings = soundSettings;
			this.kind = kind;
			
			// Without a model, no audio source is created, so PlaySound does nothing; the
			// SetActive(false) call at the end is skipped.
			if(modelInstance != null)
			{
				model = modelInstance;
				model.name = settings.model.name;
				
				// An existing AudioSource on the model is reused and one is added only when
				// missing; playOnAwake is turned off so it stays silent until asked.
				var audioSource = model.GetComponent<AudioSource>();
				if(audioSource == null)
				{
					audioSource = model.AddComponent<AudioSource>();
				}
				audio = audioSource;
				audio.playOnAwake = false;
			}
			
			
			var muzzle = model != null ? HierarchyHelpers.FindGameObject(model, "Muzzle", true) : null;
			if(muzzle != null)
			{
				muzzleTag = model != null ? muzzle.transform : null;
			}
			
			var shell = model != null ? HierarchyHelpers.FindGameObject(model, "Shell", true) : null;
			Transform shellTag = null;
			
			if(shell != null)
			{
				shellTag = model != null ? shell.transform : null;
			}
			
			// Each effect is built only when its prefab is set and its child object was found;
			// otherwise it stays null, and every later use checks for that and skips it.
			if(settings.muzzleFlashSetting.prefab != null)
			{
				if (muzzleTag != null)
				{
					muzzleFlash = new MuzzleFlash(settings.muzzleFlashSetting);
					muzzleFlash.Attach(muzzleTag);
					muzzleFlash.SetLayer((int)GameData.DomainObjects.MaskLayerType.CutOutHideOnZoom);
				}
				else
				{
					Helpers.Logger.Log.Info("Muzzle not found in ");
				}
			}
			
			if(settings.muzzleSmokeSetting.prefab != null)
			{
				if (muzzleTag != null)
				{
					muzzleSmoke = new MuzzleSmoke(settings.muzzleSmokeSetting);
					muzzleSmoke.Attach(muzzleTag);
					muzzleSmoke.SetLayer((int)GameData.DomainObjects.MaskLayerType.CutOutHideOnZoom);
				}
				else
				{
					Helpers.Logger.Log.Info("Muzzle not found in ");
				}
			}
			
			if(settings.shellSetting.prefab != null)
			{
				if (shellTag != null)
				{
					this.shell = new Shell(settings.shellSetting);
					this.shell.Attach(shellTag);
					this.shell.SetLayer((int)GameData.DomainObjects.MaskLayerType.CutOutHideOnZoom);
				}
				else
				{
					Helpers.Logger.Log.Info("Shell not found in ");
				}
			}
			
			// Shell smoke is a MuzzleSmoke stored as a plain WeaponEffect and, unlike the other
			// three effects, gets no layer here.
			if(settings.shellSmokeSetting.prefab != null)
			{
				if (shellTag != null)
				{
					shellSmoke = new MuzzleSmoke(settings.shellSmokeSetting);
					shellSmoke.Attach(shellTag);
				}
				else
				{
					Helpers.Logger.Log.Info("Shell not found in ");
				}
			}
			if(model != null)
			{
				// The model stays hidden until Enabled is first set to true, which calls OnEnable.
				model.SetActive(false);
			}
		}

		public virtual void ViewTo(Vector3 targetPosition)
		{
		}
		
		public virtual void ViewTo(Vector3 targetPosition, bool axisY)
		{
		}

		public virtual void AddTarget(ITargetWeapon target)
		{
		}

		public virtual void Destroy()
		{
		}
		
		public UnityEngine.GameObject Model
		{
			get{return model;}
		}

		public virtual bool Hidden 
		{
			get{return false;}
		}

		public virtual Transform Root
		{
			get{return model != null ? model.transform : null;}
		}
		
		public WeaponKind Kind
		{
			get{return kind;}
		}

		public virtual bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				// Only a real change runs OnEnable or OnDisable, so setting the same value twice
				// does nothing.
				if(enabled != value)
				{
					enabled = value;
					if(enabled)
					{
						OnEnable();
					}
					else
					{
						OnDisable();
					}
				}
			}
		}

		/// <summary>
		/// Without a muzzle child, the three fire getters return Vector3.forward,
		/// Quaternion.identity and Vector3.forward.
		/// </summary>
		public virtual Vector3 FirePosition
		{
			get
			{
				if (muzzleTag != null)
				{
					return muzzleTag.position;
				}
				else
				{
					return Vector3.forward;
				}
			}
		}
		
		public virtual Quaternion FireDirection
		{
			get
			{
				if (muzzleTag != null)
				{
					return muzzleTag.rotation;
				}
				else
				{
					return Quaternion.identity;
				}
			}
		}
		
		public virtual Vector3 FireDirectionVector
		{
			get
			{
				if (muzzleTag != null)
				{
					return muzzleTag.forward;
				}
				else
				{
					return Vector3.forward;
				}
			}
		}

		public virtual void FireEvent(bool overheated)
		{
			// Flash, shell and shell smoke play on every shot, muzzle smoke plays only when the
			// shot is marked overheated, and the fire sound follows in both cases.
			if (muzzleFlash != null)
			{
				muzzleFlash.Execute();
			}
			
			if (shell != null)
			{
				shell.Execute();
			}
			
			if (shellSmoke != null)
			{
				shellSmoke.Execute();
			}
			
			if (overheated)
			{
				if (muzzleSmoke != null)
				{
					muzzleSmoke.Execute();
				}
			}
			
			PlaySound(soundSettings.fireSound);
		}
		
		public virtual void MisfireEvent()
		{
			PlaySound(soundSettings.misfireSound);
		}

		public virtual void SetWeaponState(IWeaponStateData weaponStateData)
		{
			// Each state maps to at most one sound; states not listed here play nothing.
			if (weaponStateData.State == WeaponStateType.PreReloading)
			{
				PlaySound(soundSettings.preReloadSound);
			}
			
			if (weaponStateData.State == WeaponStateType.Reloading)
			{
				PlaySound(soundSettings.reloadSound);
			}
			
			if (weaponStateData.State == WeaponStateType.AfterReloading)
			{
				PlaySound(soundSettings.afterReloadSound);
			}
			
			if (weaponStateData.State == WeaponStateType.Activating)
			{
				PlaySound(soundSettings.activateSound);
			}
			
			if (weaponStateData.State == WeaponStateType.PreFiring)
			{
				PlaySound(soundSettings.preFireSound);
			}
			
			if (weaponStateData.State == WeaponStateType.AfterFiring)
			{
				PlaySound(soundSettings.afterFireSound);
			}
		}

		/// <summary>
		/// Effects depend on this per-frame call to check their lifetimes and turn off.
		/// </summary>
		public virtual void Update()
		{
			if (muzzleFlash != null)
			{
				muzzleFlash.Update();
			}
			
			if (muzzleSmoke != null)
			{
				muzzleSmoke.Update();
			}
			
			if (shell != null)
			{
				shell.Update();
			}
			
			if (shellSmoke != null)
			{
				shellSmoke.Update();
			}
		}

		public virtual void FixedUpdate()
		{
		}
		
		public virtual void SetState(int state, bool forceSet)
		{
		
		}

		/// <summary>
		/// Root is null without a model, so enabling and disabling both need one.
		/// </summary>
		protected virtual void OnEnable()
		{
			Root.gameObject.SetActive(true);
		}

		protected virtual void OnDisable()
		{
			Root.gameObject.SetActive(false);
		}
		
		protected virtual void PlaySound(string sound)
		{
			if(audio != null)
			{
				SoundPlayer.PlaySound(sound, audio.transform);
			}
		}
	}
}
