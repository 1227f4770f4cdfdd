/*
 * Shows a GameObject effect by activating either a prefab instance or the anchor's own object, and
 * hides it again by deactivating it. With usedOnceTime, Create makes the instance only at execute
 * time and Release destroys it; otherwise the instance is made up front and reused. The Execute
 * overloads place the object at a pose, under a parent or by the anchor settings, then arm
 * releaseTimer from lifeTime. Only the parameterless overload honours delay. Attach tracks the
 * parent's DestroyNotificator, so the effect releases itself when that parent is destroyed.
 */
using System;
using Helpers;
using UniRx;
using UnityEngine;

namespace EffectSystem
{
    public class SimpleEffect : BaseEffect
    {
        private EffectSimpleSettings settings;
        protected DestroyNotificator parentDestroyNotificator;

        protected bool delayCompleted;

        public SimpleEffect(EffectSimpleSettings effectSimpleSettings) : base(effectSimpleSettings)
        {
            settings = effectSimpleSettings;
            // For reusable effects, settings.anchor must be set when there is no prefab; the
            // anchor object then becomes the effect itself and is deactivated at once.
            if (!settings.usedOnceTime)
            {
                if (settings.prefab != null)
                {
                    gameObject = UnityEngine.Object.Instantiate<GameObject>(settings.prefab);
                    transform = gameObject.transform;
                    gameObject.SetActive(false);
                }
                else
                {
                    transform = settings.anchor;
                    gameObject = settings.anchor.gameObject;
                    gameObject.SetActive(false);
                }
            }
        }

        public override void Dispose()
        {
            settings = null;
            parentDestroyNotificator = null;
            base.Dispose();
        }

        public override void Destroy()
        {
            CancelTimers();
            IsPlaying = false;
            base.Destroy();
        }

        public void Create()
        {
            // Runs only for usedOnceTime effects that currently have no object, so a second call
            // before Release reuses the same instance; without a prefab nothing is created, and
            // the pose and parent overloads then only arm the lifetime timer.
            if (gameObject == null && settings.usedOnceTime)
            {
                if (settings.prefab != null)
                {
                    gameObject = UnityEngine.Object.Instantiate<GameObject>(settings.prefab);
                    transform = gameObject.transform;
                }
            }
        }

        public override void Execute(Vector3 pos, Quaternion rot)
        {
            Create();
            if (gameObject != null)
            {
                transform.position = pos;
                transform.rotation = rot;
                if (settings.detach)
                {
                    // Setting parent to null keeps the world pose, so the object stays where it
                    // was placed but no longer moves with its former parent.
                    transform.parent = null;
                }

                gameObject.SetActive(true);
                IsPlaying = true;
            }

            if (releaseTimer != null)
                releaseTimer.Dispose();
            if (settings.lifeTime > 0)
                releaseTimer = Observable.Timer(TimeSpan.FromSeconds(settings.lifeTime))
                    .Subscribe(x => { Release(); });
        }


        public override void Execute(Transform parent)
        {
            Create();
            if (gameObject != null)
            {
                // Without UseTargetAttach the object stays under its current parent, so the zeroed
                // local pose below is relative to that parent rather than to the argument.
                if (settings.UseTargetAttach)
                {
                    Attach(parent);
                }

                transform.localPosition = Vector3.zero;
                transform.localEulerAngles = Vector3.zero;

                // Detaching after zeroing leaves the object at the parent's world pose but
                // unparented.
                if (settings.detach)
                {
                    transform.parent = null;
                }

                gameObject.SetActive(true);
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
            Create();
            if (gameObject != null)
            {
                if (settings.delay > 0 && !delayCompleted)
                {
                    executeTimer = Observable.Timer(TimeSpan.FromSeconds(settings.delay)).Subscribe(x => { Execute(); });
                    delayCompleted = true;
                }
                else
                {
                    if (settings.anchor)
                    {
                        // By default the anchor acts as a parent: with a prefab, the effect is
                        // attached here unless UseTargetAttach lets Execute(Transform) attach it,
                        // and is then placed on the anchor. Without a prefab, the effect object is
                        // the anchor itself and is only detached when requested.
                        if (!settings.useOnlyAnchorPosAndRot)
                        {
                            if (settings.prefab != null && settings.prefab != settings.anchor)
                            {
                                if (!settings.UseTargetAttach)
                                    Attach(settings.anchor);
                                Execute(settings.anchor);
                                return;
                            }

                            if (settings.detach)
                            {
                                transform.parent = null;
                            }
                        }
                        else
                        {
                            // Copies the anchor's world position and rotation once without
                            // reparenting, so the effect does not follow the anchor afterwards.
                            transform.position = settings.anchor.position;
                            transform.rotation = settings.anchor.rotation;
                        }
                    }

                    gameObject.SetActive(true);
                    IsPlaying = true;

                    if (releaseTimer != null)
                        releaseTimer.Dispose();
                    if (settings.lifeTime > 0)
                        releaseTimer = Observable.Timer(TimeSpan.FromSeconds(settings.lifeTime))
                            .Subscribe(x => { Release(); });
                }
            }
        }

        /// <summary>
        /// Deactivation here is what hides reusable effects between uses; the timers are cancelled
        /// first, so a pending delayed play cannot reactivate the object and a pending lifetime
        /// release cannot fire.
        /// </summary>
        public override void Stop()
        {
            CancelTimers();

            if (gameObject != null)
            {
                gameObject.SetActive(false);
            }

            IsPlaying = false;
        }

        public override void Release()
        {
            // After Dispose has cleared settings, Release returns without doing anything.
            if (settings == null) return;
            if (parentDestroyNotificator != null) parentDestroyNotificator.onDestroy -= OnParentDestroy;
            delayCompleted = false;
            base.Release();
            // usedOnceTime instances are destroyed through Destroy; the others are only stopped
            // and deactivated for reuse.
            if (settings.usedOnceTime)
            {
                Destroy();
                return;
            }

            Stop();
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

                if (parentDestroyNotificator != null) parentDestroyNotificator.onDestroy -= OnParentDestroy;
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

        /// <summary>
        /// Releases the effect when the parent it was attached to reports its destruction.
        /// </summary>
        private void OnParentDestroy()
        {
            Release();
        }
    }
}
