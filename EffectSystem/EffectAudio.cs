/*
 * Plays a named sound as an effect that either follows the effect's own transform or is placed at
 * a position, at a parent or with no placement argument. It supports an optional start delay and
 * an optional lifetime after which it releases itself. Every Execute overload follows one pattern:
 * a positive delay arms executeTimer to re-enter the same overload, and the playing pass stores
 * the returned AudioObject in audioObj and arms releaseTimer. Stop, Pause and Resume act on
 * audioObj. Release unhooks the parent's DestroyNotificator, clears the delay flag, stops and then
 * hands off to the base class.
 */
using System;
using Gamemaker.Patterns.Pool;
using Helpers;
using SoundSystem;
using UniRx;
using UnityEngine;

namespace EffectSystem
{
    public class EffectAudio : BaseEffect
    {
        private EffectAudioSettings settings;

        /// <summary>
        /// Only checked for null before playing, since playback goes through the static
        /// SoundPlayer.PlaySound; once Dispose clears this field, no Execute overload starts a
        /// sound.
        /// </summary>
        private SoundPlayer soundPlayer;
        /// <summary>
        /// Notificator of the transform this effect was attached to, kept so Attach and Release can
        /// unsubscribe OnParentDestroy from the right object.
        /// </summary>
        protected DestroyNotificator parentDestroyNotificator;

        /// <summary>
        /// Set when a delayed play has been armed and cleared only in Release, so between releases
        /// a further Execute call plays at once without waiting again.
        /// </summary>
        protected bool delayCompleted;

        /// <summary>
        /// Handle to the sound most recently started; Stop, Pause and Resume only touch it while
        /// its primaryAudioSource still exists.
        /// </summary>
        protected AudioObject audioObj;

        public EffectAudio(EffectAudioSettings effectSimpleSettings) : base(effectSimpleSettings)
        {
            settings = effectSimpleSettings;
            // With an anchor, the sound follows the anchor's transform in every Execute overload,
            // because each overload prefers transform over its position or parent argument.
            if (settings.anchor != null)
            {
                gameObject = settings.anchor.gameObject;
                transform = gameObject.transform;
            }

            soundPlayer = new SoundPlayer();
        }

        public override void Dispose()
        {
            settings = null;
            parentDestroyNotificator = null;
            audioObj = null;
            soundPlayer = null;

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
            // The first call with a delay only arms a timer that calls Execute again;
            // the flag makes that second call play instead of re-arming.
            if (settings.delay > 0 && !delayCompleted)
            {
                // The delayed replay passes pos and rot on, so they are still used
                // when a delay is set.
                executeTimer = Observable.Timer(TimeSpan.FromSeconds(settings.delay)).Subscribe(x => { Execute(pos, rot); });
                delayCompleted = true;
            }
            else
            {
                if (soundPlayer != null)
                {
                    // The effect's own transform takes precedence over pos, and rot plays no part
                    // in playback.
                    if (transform != null)
                        audioObj = SoundPlayer.PlaySound(settings.nameItemSound, transform);
                    else
                        audioObj = SoundPlayer.PlaySound(settings.nameItemSound, pos);
                    IsPlaying = true;
                }


                // The earlier lifetime timer is dropped first, so a repeated Execute restarts the
                // countdown; with delay 0.5 and lifeTime 2, the sound starts 0.5 s after the first
                // call and Release runs 2 s after that.
                if (releaseTimer != null)
                    releaseTimer.Dispose();
                // A lifeTime of zero or below arms no timer, so the effect stays marked as playing
                // until Stop or Release is called.
                if (settings.lifeTime > 0)
                    releaseTimer = Observable.Timer(TimeSpan.FromSeconds(settings.lifeTime))
                        .Subscribe(x => { Release(); });
            }
        }

        public override void Execute(Transform parent)
        {
            if (settings.delay > 0 && !delayCompleted)
            {
                // As in the positional overload, the delayed replay keeps the parent argument.
                executeTimer = Observable.Timer(TimeSpan.FromSeconds(settings.delay)).Subscribe(x => { Execute(parent); });
                delayCompleted = true;
            }
            else
            {
                if (soundPlayer != null)
                {
                    // The parent argument is only a playback target here; no reparenting happens,
                    // unlike in Attach.
                    if (transform != null)
                        audioObj = SoundPlayer.PlaySound(settings.nameItemSound, transform);
                    else
                        audioObj = SoundPlayer.PlaySound(settings.nameItemSound, parent);
                    IsPlaying = true;
                }


                if (releaseTimer != null)
                    releaseTimer.Dispose();
                if (settings.lifeTime > 0)
                    releaseTimer = Observable.Timer(TimeSpan.FromSeconds(settings.lifeTime))
                        .Subscribe(x => { Release(); });
            }
        }

        public override void Execute()
        {
            if (settings.delay > 0 && !delayCompleted)
            {
                executeTimer = Observable.Timer(TimeSpan.FromSeconds(settings.delay)).Subscribe(x => { Execute(); });
                delayCompleted = true;
            }
            else
            {
                if (soundPlayer != null)
                {
                    if (transform != null) audioObj = SoundPlayer.PlaySound(settings.nameItemSound, transform);
                    else audioObj = SoundPlayer.PlaySound(settings.nameItemSound);
                    IsPlaying = true;
                }


                if (releaseTimer != null)
                    releaseTimer.Dispose();
                if (settings.lifeTime > 0)
                    releaseTimer = Observable.Timer(TimeSpan.FromSeconds(settings.lifeTime))
                        .Subscribe(x => { Release(); });
            }
        }

        public override void Stop()
        {
            // Stopping is skipped when the audio object has lost its source, but IsPlaying and the
            // timers are reset either way.
            if (audioObj != null && audioObj.primaryAudioSource != null)
            {
                audioObj.Stop();
            }

            IsPlaying = false;
            CancelTimers();
        }

        public override void Release()
        {
            // Unsubscribing first keeps a later destruction of the old parent from releasing this
            // effect again after it has been reused.
            if (parentDestroyNotificator != null) parentDestroyNotificator.onDestroy -= OnParentDestroy;
            delayCompleted = false;
            // Stop also cancels executeTimer and releaseTimer, so a pending delayed play or
            // lifetime release cannot fire after the effect is returned.
            Stop();
            base.Release();
        }


        public override void Attach(Transform parent)
        {
            // Without a transform, Attach neither reparents nor subscribes to the parent's
            // destruction.
            if (transform != null)
            {
                transform.parent = parent;

                #region notificator

                if (parentDestroyNotificator != null) parentDestroyNotificator.onDestroy -= OnParentDestroy;
                if (parent != null)
                {
                    // The parent gets a DestroyNotificator if it lacks one, so any parent can
                    // trigger OnParentDestroy; a null parent only clears the stored notificator.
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
        /// The pause acts on the sound started by Execute.
        /// </summary>
        public override void Pause()
        {
            if (audioObj != null)
                if (audioObj.primaryAudioSource != null)
                    audioObj.Pause();
            base.Pause();
        }

        public override void Resume()
        {
            // The resume acts on the sound started by Execute.
            if (audioObj != null)
                if (audioObj.primaryAudioSource != null)
                    audioObj.Play();
            base.Resume();
        }
    }
}
