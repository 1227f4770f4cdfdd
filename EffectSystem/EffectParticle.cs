/*
 * Plays a particle effect built from a prefab instance or from the anchor's own object, driving
 * every ParticleSystem and legacy ParticleEmitter found beneath it. Execute places the object at a
 * pose, under a parent or at the settings anchor, activates it, starts all particles and arms a
 * lifetime timer that calls Release. Only the parameterless Execute honours settings.delay,
 * re-entering itself once through executeTimer. Release unhooks the parent's DestroyNotificator,
 * clears the delay flag and calls Stop, which halts the particles and cancels timers but leaves
 * the object active.
 */
using System;
using Helpers;
using UniRx;
using UnityEngine;

namespace EffectSystem
{
    public class EffectParticle : BaseEffect
    {
        private EffectParticleSettings settings;

        protected ParticleSystem[] particleSystems;
        protected ParticleEmitter[] particleEmitters;
        protected DestroyNotificator parentDestroyNotificator;

        /// <summary>
        /// Set when the delayed Execute is armed and cleared only in Release, so the timer-driven
        /// second call plays instead of waiting again.
        /// </summary>
        protected bool delayCompleted;

        public EffectParticle(EffectParticleSettings effectSimpleSettings) : base(effectSimpleSettings)
        {
            settings = effectSimpleSettings;
            // With no prefab, settings.anchor must be set, since its GameObject becomes the effect
            // object.
            if (settings.prefab != null)
            {
                gameObject = UnityEngine.Object.Instantiate(settings.prefab);
            }
            else
            {
                gameObject = settings.anchor.gameObject;
            }

            transform = gameObject.transform;
            // The true argument includes components on inactive children, so particles under
            // disabled objects are collected too.
            particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>(true);
            particleEmitters = gameObject.GetComponentsInChildren<ParticleEmitter>(true);
            // The object starts inactive and only shows once an Execute overload activates it.
            gameObject.SetActive(false);
        }

        public override void Dispose()
        {
            settings = null;
            parentDestroyNotificator = null;
            particleSystems = null;
            particleEmitters = null;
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
            if (gameObject != null)
            {
                transform.position = pos;
                transform.rotation = rot;

                gameObject.SetActive(true);
                foreach (var particle in particleSystems)
                {
                    // Play(true) also starts the child particle systems of each system.
                    particle.Play(true);
                }

                foreach (var particle in particleEmitters)
                {
                    particle.enabled = true;
                    particle.Emit();
                }

                IsPlaying = true;
            }

            // Restarting the timer lets a repeated Execute extend the effect: with lifeTime 3,
            // Release runs 3 s after the latest call, and a lifeTime of 0 or below never releases
            // automatically.
            if (releaseTimer != null)
                releaseTimer.Dispose();
            if (settings.lifeTime > 0)
                releaseTimer = Observable.Timer(TimeSpan.FromSeconds(settings.lifeTime))
                    .Subscribe(x => { Release(); });
        }


        public override void Execute(Transform parent)
        {
            if (gameObject != null)
            {
                // This overload always reparents to the given transform and subscribes to its
                // destruction; the zeroed local pose then puts the effect exactly on the parent.
                Attach(parent);

                transform.localPosition = Vector3.zero;
                transform.localEulerAngles = Vector3.zero;

                gameObject.SetActive(true);
                foreach (var particle in particleSystems)
                {
                    particle.Play(true);
                }

                foreach (var particle in particleEmitters)
                {
                    particle.enabled = true;
                    particle.Emit();
                }

                IsPlaying = true;
            }

            if (releaseTimer != null)
                releaseTimer.Dispose();
            if (settings.lifeTime > 0)
                releaseTimer = Observable.Timer(TimeSpan.FromSeconds(settings.lifeTime))
                    .Subscribe(x => { Release(); });
        }

        public override void Execute()
        {
            if (gameObject != null)
            {
                if (settings.delay > 0 && !delayCompleted)
                {
                    executeTimer = Observable.Timer(TimeSpan.FromSeconds(settings.delay)).Subscribe(x => { Execute(); });
                    delayCompleted = true;
                }
                else
                {
                    // When the anchor is another object, the effect attaches to it through
                    // Execute(Transform); when the anchor is the effect object itself, the effect
                    // plays in place.
                    if (settings.anchor != null && settings.anchor != transform)
                    {
                        Execute(settings.anchor);
                        return;
                    }

                    gameObject.SetActive(true);
                    foreach (var particle in particleSystems)
                    {
                        particle.Play(true);
                    }

                    foreach (var particle in particleEmitters)
                    {
                        particle.enabled = true;
                        particle.Emit();
                    }

                    if (releaseTimer != null)
                        releaseTimer.Dispose();
                    if (settings.lifeTime > 0)
                        releaseTimer = Observable.Timer(TimeSpan.FromSeconds(settings.lifeTime))
                            .Subscribe(x => { Release(); });

                    IsPlaying = true;
                }
            }
        }

        public override void Release()
        {
            // Unsubscribing first keeps the old parent's destruction from releasing this effect
            // after it has been reused.
            if (parentDestroyNotificator != null) parentDestroyNotificator.onDestroy -= OnParentDestroy;
            IsPlaying = false;
            delayCompleted = false;
            Stop();
            base.Release();
        }

        /// <summary>
        /// Moves the effect under the parent and moves the destruction subscription with it, adding
        /// a DestroyNotificator when the parent has none; a null parent unparents the effect and
        /// drops the notificator.
        /// </summary>
        public override void Attach(Transform parent)
        {
            if (transform != null)
            {
                transform.parent = parent;

                #region notificator

                if (parentDestroyNotificator != null)
                    parentDestroyNotificator.onDestroy -= OnParentDestroy;
                if (parent != null)
                {
                    parentDestroyNotificator = parent.GetComponent<DestroyNotificator>();
                    if (parentDestroyNotificator == null)
                        parentDestroyNotificator = parent.gameObject.AddComponent<DestroyNotificator>();
                    parentDestroyNotificator.onDestroy += OnParentDestroy;
                }
                else parentDestroyNotificator = null;

                #endregion
            }
        }

        private void OnParentDestroy()
        {
            Release();
        }

        /// <summary>
        /// Pause and Resume act only on ParticleSystem components; legacy emitters keep their
        /// state.
        /// </summary>
        public override void Pause()
        {
            foreach (var particle in particleSystems)
            {
                if (particle != null)
                {
                    particle.Pause();
                }
            }

            base.Pause();
        }

        public override void Resume()
        {
            foreach (var particle in particleSystems)
            {
                if (particle != null)
                {
                    particle.Play();
                }
            }

            base.Resume();
        }


        /// <summary>
        /// The GameObject stays active; particles stop, and the timers are cancelled so no pending
        /// delayed play or release fires.
        /// </summary>
        public override void Stop()
        {
            foreach (var particle in particleSystems)
            {
                if (particle != null)
                {
                    particle.Stop();
                }
            }

            foreach (var particle in particleEmitters)
            {
                if (particle != null)
                {
                    // Legacy emitters are halted by clearing their emit flag.
                    particle.emit = false;
                }
            }

            IsPlaying = false;
            CancelTimers();
        }
    }
}
