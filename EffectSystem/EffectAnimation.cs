/*
 * Plays one named clip on a legacy Animation component as an effect, optionally after a delay and
 * with a lifetime that ends in Release. A positive delay makes the first Execute schedule a timer
 * that calls the parameterless Execute, and delayCompleted marks the delay as spent until Release
 * resets it. Stop and Release cancel both timers and stop the clip. Pause and Resume freeze the
 * clip by zeroing its speed, then restore the saved speed. Attach reparents the effect and ties
 * Release to the parent's destruction.
 */
using System;
using UnityEngine;
using UniRx;
using Helpers;

namespace EffectSystem
{
    public class EffectAnimation : BaseEffect
    {
        private EffectAnimationSettings settings;
        
        protected DestroyNotificator parentDestroyNotificator;
        private Animation anim;
        /// <summary>
        /// The speed to restore on Resume or Stop. It starts at 1 and only a nonzero speed
        /// overwrites it, so pausing twice keeps the first value.
        /// </summary>
        private float pausedSpeed = 1f;

        /// <summary>
        /// Set when the delay timer starts and left true, so every later Execute before Release
        /// plays at once without waiting again.
        /// </summary>
        protected bool delayCompleted;
        
        public EffectAnimation(EffectAnimationSettings effectSimpleSettings) : base(effectSimpleSettings)
        {
            settings = effectSimpleSettings;
            // Without an Animation in the settings, anim stays null, so Execute only manages
            // timers and never sets IsPlaying.
            if (settings.animation != null)
            {
                anim = settings.animation;
            }
        }

        public override void Dispose()
        {
            settings = null;
            parentDestroyNotificator = null;
            anim = null;

            base.Dispose();
        }

        public override void Destroy()
        {
            CancelTimers();
            IsPlaying = false;

            base.Destroy();
        }

        public override void Execute(Vector3 pos, Quaternion rot)
        {
            // For example, a delay of 0.5 starts a timer that calls Execute() after 0.5 s.
            // delayCompleted is already true by then, so that call plays the clip, and delayed
            // starts skip the StopAll play below.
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
                // StopAll stops every other clip on the component; the other overloads use Play's
                // default mode, StopSameLayer.
                anim.Play(settings.nameAnimation, PlayMode.StopAll);
                IsPlaying = true;
            }

            // Replaces any earlier release timer, so repeated Execute calls restart the lifetime
            // instead of stacking releases.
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

        /// <summary>
        /// The parent argument is not used here; reparenting is done through Attach.
        /// </summary>
        public override void Execute(Transform parent)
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
                anim.Play(settings.nameAnimation);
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
                anim.Play(settings.nameAnimation);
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
                // A clip stopped while paused gets its speed back for the next Execute.
                AnimationState state = anim[settings.nameAnimation];
                if (state != null && state.speed == 0f)
                {
                    state.speed = pausedSpeed;
                }
                anim.Stop(settings.nameAnimation);
            }

            IsPlaying = false;
        }

        public override void Release()
        {
            if (parentDestroyNotificator != null)
            {
                parentDestroyNotificator.onDestroy -= OnParentDestroy;
            }

            // Reset before Stop so the next Execute after a release waits the full delay again.
            delayCompleted = false;
            Stop();
            base.Release();
        }

        /// <summary>
        /// Unsubscribes from the old parent's notificator, then subscribes to the new parent's one
        /// (adding it if missing), so destroying that parent calls Release.
        /// </summary>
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
                // Freezes the named clip in place; Resume continues it from the same frame.
                AnimationState state = anim[settings.nameAnimation];
                if (state != null)
                {
                    // For example, speed 2 is saved and set to 0; a second Pause sees 0 and keeps
                    // 2, so Resume restores 2.
                    if (state.speed != 0f)
                    {
                        pausedSpeed = state.speed;
                    }
                    state.speed = 0f;
                }
            }
            base.Pause();
        }

        public override void Resume()
        {
            if (anim != null)
            {
                AnimationState state = anim[settings.nameAnimation];
                if (state != null)
                {
                    // Resume without an earlier Pause sets speed to pausedSpeed, which is 1 unless
                    // a Pause saved another value.
                    state.speed = pausedSpeed;
                }
            }
            
            base.Resume();
        }
    }

    [Serializable]
    public class EffectAnimationSettings : IEffectSettings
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

        /// <summary>
        /// Returns the usedOnceTime flag.
        /// </summary>
        public bool DontUsedPooling
        {
            get
            {
                return usedOnceTime;
            }
        }

        [SerializeField]
        private string name = "";

        public Animation animation;
        public string nameAnimation;

        public float lifeTime;
        public float delay;
        
        public bool useTargetAttach;
        public bool usedOnceTime;

        /// <summary>
        /// Each call returns a new EffectAnimation bound to this settings object, so all such
        /// effects share its fields.
        /// </summary>
        public IEffect CreateEffect()
        {
            return new EffectAnimation(this);
        }
    }
}
