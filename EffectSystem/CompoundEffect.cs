/*
 * Groups child effects built from one EffectCompoundSettings and drives them as a unit. Every
 * Execute overload runs the children and, when lifeTime is positive, starts a timer that calls
 * Release. Release unsubscribes from the parent's DestroyNotificator, stops the children and
 * timers, raises onReleased, and destroys everything when usedOnceTime is set. Attach reparents
 * the compound and subscribes it to the new parent's DestroyNotificator, so destroying that parent
 * releases the effect.
 */
using System;
using System.Collections.Generic;
using Helpers;
using UnityEngine;
using UniRx;

namespace EffectSystem
{
    public class CompoundEffect : BaseEffect
    {
        public List<IEffect> Effects
        {
            get
            {
                return effects;
            }
        }

        private EffectCompoundSettings settings;

        protected DestroyNotificator parentDestroyNotificator;

        /// <summary>
        /// Children in construction order; Destroy clears the list and Dispose sets it to null,
        /// after which Stop returns early.
        /// </summary>
        private List<IEffect> effects = new List<IEffect>();

        public CompoundEffect(EffectCompoundSettings settings) : base(settings)
        {
            this.settings = settings;
            gameObject = settings.gameObject;
            transform = gameObject.GetComponent<Transform>();

            // Children are built in a fixed order (simple, particle, audio, animation, then
            // animator effects), and Execute and Stop walk them in that order.
            foreach (var item in settings.simpleData)
            {
                var fxSimple = item.CreateEffect();
                Effects.Add(fxSimple);
            }

            foreach (var item in settings.particleData)
            {
                var fx = item.CreateEffect();
                Effects.Add(fx);
            }

            foreach (var item in settings.audioData)
            {
                var audio = item.CreateEffect();
                Effects.Add(audio);
            }

            foreach (var item in settings.animsData)
            {
                var anim = item.CreateEffect();
                Effects.Add(anim);
            }

            foreach (var item in settings.animatorData)
            {
                var anim = item.CreateEffect();
                Effects.Add(anim);
            }
        }

        public override void Dispose()
        {
            settings = null;
            parentDestroyNotificator = null;
            effects = null;
            settings = null;

            base.Dispose();
        }

        public override void Destroy()
        {
            // Unsubscribes from the parent's shared notificator, leaving other effects attached to
            // the same parent with their destroy callback.
            if (parentDestroyNotificator != null)
            {
                parentDestroyNotificator.onDestroy -= OnParentDestroy;
            }

            // Children are destroyed before base.Destroy, whose Stop call still walks them,
            // because the list is cleared only afterwards.
            foreach (var item in Effects)
            {
                item.Destroy();
            }

            base.Destroy();

            effects.Clear();
        }

        public override void Execute(Vector3 pos, Quaternion rot)
        {
            foreach (var effect in Effects)
            {
                AttachChildEffect(effect);
                effect.Execute(pos, rot);
            }

            // A lifeTime of 0 or less means no automatic release; the effect then plays until Stop
            // or Release is called.
            if (settings.lifeTime > 0f)
            {
                // Disposes any earlier timer before replacing releaseTimer.
                if (releaseTimer != null)
                {
                    releaseTimer.Dispose();
                }
                releaseTimer = Observable.Timer(TimeSpan.FromSeconds(settings.lifeTime)).Subscribe(_ =>
                {
                    Release();
                });
            }
        }

        /// <summary>
        /// Children marked UseTargetAttach are attached to the given parent instead of the
        /// compound's own parent.
        /// </summary>
        public override void Execute(Transform parent)
        {
            foreach (var effect in Effects)
            {
                AttachChildEffect(effect, parent);
                effect.Execute(parent);
            }

            if (settings.lifeTime > 0f)
            {
                if (releaseTimer != null)
                {
                    releaseTimer.Dispose();
                }
                releaseTimer = Observable.Timer(TimeSpan.FromSeconds(settings.lifeTime)).Subscribe(_ =>
                {
                    Release();
                });
            }
        }

        public override void Execute()
        {
            foreach (var effect in Effects)
            {
                AttachChildEffect(effect);
                effect.Execute();
            }

            if (settings.lifeTime > 0f)
            {
                if (releaseTimer != null)
                {
                    releaseTimer.Dispose();
                }
                releaseTimer = Observable.Timer(TimeSpan.FromSeconds(settings.lifeTime)).Subscribe(_ =>
                {
                    Release();
                });
            }
        }

        /// <summary>
        /// Runs only the children whose Name equals the filter; the release timer still starts even
        /// if no child matched.
        /// </summary>
        public override void Execute(string filtreNameEffect)
        {
            foreach (var effect in Effects)
            {
                if (effect.Name == filtreNameEffect)
                {
                    AttachChildEffect(effect);
                    effect.Execute();
                }
            }

            if (settings.lifeTime > 0f)
            {
                if (releaseTimer != null)
                {
                    releaseTimer.Dispose();
                }
                releaseTimer = Observable.Timer(TimeSpan.FromSeconds(settings.lifeTime)).Subscribe(_ =>
                {
                    Release();
                });
            }
        }

        public override void Stop()
        {
            if (object.ReferenceEquals(effects, null))
            {
                return;
            }

            foreach (var effect in effects)
            {
                effect.Stop();
            }

            // This also cancels the release timer, so a stopped compound will not call Release
            // later.
            CancelTimers();
        }

        public override void Release()
        {
            // settings is null only after Dispose, which makes Release a no-op on a disposed
            // effect.
            if (settings == null)
            {
                return;
            }

            if (parentDestroyNotificator != null)
            {
                parentDestroyNotificator.onDestroy -= OnParentDestroy;
            }

            // Stop comes before onReleased is raised, so listeners receive an effect whose
            // children and timers are already stopped.
            Stop();
            base.Release();

            // A single-use compound is destroyed right after release: its children are destroyed,
            // its GameObject is removed and the list is cleared.
            if (settings.usedOnceTime)
            {
                Destroy();
            }
        }

        public override void Attach(Transform parent)
        {
            if (transform != null)
            {
                transform.parent = parent;

                if (parentDestroyNotificator != null)
                {
                    // Dropping the old subscription first means a former parent's destruction no
                    // longer releases this effect.
                    parentDestroyNotificator.onDestroy -= OnParentDestroy;
                }

                if (parent != null)
                {
                    parentDestroyNotificator = parent.GetComponent<DestroyNotificator>();
                    if (parentDestroyNotificator == null)
                    {
                        // A parent without a DestroyNotificator gets one added, and other effects
                        // attached to the same parent share it.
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

        public override bool IsPlaying
        {
            get
            {
                // Any playing child makes the compound count as playing, and an empty list gives
                // false.
                foreach (var fx in effects)
                {
                    if (fx.IsPlaying)
                    {
                        return true;
                    }
                }
                return false;
            }

            protected set
            {
                base.IsPlaying = value;
            }
        }

        private void AttachChildEffect(IEffect effect)
        {
            // Attaches the child to the compound's current parent, so Attach must have set a
            // parent first; if there is no parent, or UseTargetAttach is off, the child stays
            // where it is.
            if (effect != null && effect.Settings != null && transform != null && transform.parent != null && effect.Settings.UseTargetAttach)
            {
                effect.Attach(transform.parent);
            }
        }

        private void AttachChildEffect(IEffect effect, Transform target)
        {
            // Expects effect and its Settings to be non-null, because no checks are made here.
            if (effect.Settings.UseTargetAttach)
            {
                effect.Attach(target);
            }
        }

        /// <summary>
        /// Releases the compound when the parent it was attached to reports destruction.
        /// </summary>
        private void OnParentDestroy()
        {
            Release();
        }

        public override void Pause()
        {
            // Pause and Resume only forward to the children, so the compound's own release timer
            // keeps running while paused.
            foreach(var fx in effects)
            {
                fx.Pause();
            }
            base.Pause();
        }

        public override void Resume()
        {
            foreach(var fx in effects)
            {
                fx.Resume();
            }
            
            base.Resume();
        }
    }
}
