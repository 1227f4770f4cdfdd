/*
 * Drives a Mecanim Animator as an effect. Execute sets the configured integer parameters and plays
 * callState, or a state named Start, and Stop plays a state named Stop. Delay, lifetime, Release
 * and parent attachment use the same timer and DestroyNotificator scheme as EffectAnimation. Pause
 * and Resume set the whole Animator's speed to 0 and then to 1.
 */
using System;
using UnityEngine;
using UniRx;
using Helpers;
using System.Collections.Generic;

namespace EffectSystem
{
	public class EffectAnimator : BaseEffect
	{
		private EffectAnimatorSettings settings;
		
		protected DestroyNotificator parentDestroyNotificator;
		private Animator anim;
		
		protected bool delayCompleted;
		
		public EffectAnimator(EffectAnimatorSettings effectSimpleSettings) : base(effectSimpleSettings)
		{
			settings = effectSimpleSettings;
			if (settings.animator != null)
			{
				anim = settings.animator;
			}
		}
		
		public override void Dispose()
		{
            // Timers are cancelled before the base clears its references, so no timer fires on a
            // disposed effect.
            CancelTimers();

			settings = null;
			parentDestroyNotificator = null;
			anim = null;
			
			base.Dispose();
		}
		
		public override void Destroy()
		{
			base.Destroy();
		}
		
		/// <summary>
		/// Both argument overloads ignore position, rotation and parent, and behave like the
		/// parameterless Execute.
		/// </summary>
		public override void Execute(Vector3 pos, Quaternion rot)
		{
			Execute();
		}

		public override void Execute(Transform parent)
		{
			Execute();
		}

		public override void Execute()
		{
			if (settings.delay > 0f && !delayCompleted)
			{
				executeTimer = Observable.Timer(TimeSpan.FromSeconds(settings.delay)).Subscribe(_ =>
				                                                                                  {
					Execute();
				});
				delayCompleted = true;
				return;
			}
			
			if (anim != null)
			{
				// Parameters are set before Play, so the entered state sees the new values; the
				// list must be non-null whenever anim is set.
				settings.parameters.ForEach(x =>
				                            {
					anim.SetInteger(x.name, x.arg);
				});

				// An empty or null callState falls back to the state named Start, the same name as
				// the default entry in ovverideStates.
				if(string.IsNullOrEmpty(settings.callState))
				{
					anim.Play("Start");
				}
				else
				{
					anim.Play(settings.callState);
				}
				
				IsPlaying = true;
			}
			
			if (releaseTimer != null)
				releaseTimer.Dispose();
			if (settings.lifeTime > 0f)
			{
				releaseTimer = Observable.Timer(TimeSpan.FromSeconds(settings.lifeTime)).Subscribe(_ =>
				                                                                                   {
					Release();
				});
			}
		}
		
		public override void Stop()
		{
			CancelTimers();
			
			if (anim != null)
			{
				// Stopping means playing a state named Stop, so the controller needs a state with
				// that name.
				anim.Play("Stop");
			}
			
			IsPlaying = false;
		}
		
		public override void Release()
		{
			if (parentDestroyNotificator != null)
			{
				parentDestroyNotificator.onDestroy -= OnParentDestroy;
			}
			
			// Cleared so the next Execute waits the delay again.
			delayCompleted = false;
			Stop();
			base.Release();
		}
		
		public override void Attach(Transform parent)
		{
			if (transform != null)
			{
				transform.parent = parent;
				
				if (parentDestroyNotificator != null)
				{
					parentDestroyNotificator.onDestroy -= OnParentDestroy;
				}
				
				if (parent != null)
				{
					parentDestroyNotificator = parent.GetComponent<DestroyNotificator>();
					if (parentDestroyNotificator == null)
					{
						parentDestroyNotificator = parent.gameObject.AddComponent<DestroyNotificator>();
					}
					parentDestroyNotificator.onDestroy += OnParentDestroy;
				}
				else
				{
					parentDestroyNotificator = null;
				}
			}
		}
		
		private void OnParentDestroy()
		{
			Release();
		}
		
		public override void Pause()
		{
			if (anim != null)
			{
                anim.speed = 0;
			}
			base.Pause();
		}
		
		public override void Resume()
		{
			if (anim != null)
			{
                // Resume always sets speed 1, so an Animator that ran at another speed before
                // Pause comes back at 1.
                anim.speed = 1;
			}
			
			base.Resume();
		}
	}
	
	[Serializable]
	public class EffectAnimatorSettings : IEffectSettings
	{
		public string Name
		{
			get
			{
				return name;
			}
		}
		
		public bool UseTargetAttach
		{
			get
			{
				return useTargetAttach;
			}
		}
		
		public bool DontUsedPooling
		{
			get
			{
				return usedOnceTime;
			}
		}

        [Serializable]
        public class StateAnim
        {
            public string name;
            public AnimationClip clip;

            public enum PlayMode
            {
                Clamp,
                Loop,
                PingPong
            }
            public PlayMode playMode;
        }

        [Serializable]
        public class Parameter
        {
            public string name;
            public int arg;
        }
		
		[SerializeField]
		private string name = "";
		public Animator animator;
		public List<Parameter> parameters;
		public string callState;

        public StateAnim[] ovverideStates = new[]{ new StateAnim{ name = "Start"} };
		
		public float lifeTime;
		public float delay;
		
		public bool useTargetAttach;
		public bool usedOnceTime;
		
		/// <summary>
		/// Each call builds a new EffectAnimator over this settings object.
		/// </summary>
		public IEffect CreateEffect()
		{
			return new EffectAnimator(this);
		}
	}
}
