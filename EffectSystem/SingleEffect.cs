/*
 * Wraps one prefab instance as an effect. SingleEffectSettings holds the prefab, a target-attach
 * flag and a lifetime, and builds SingleEffect objects from itself. The effect instantiates the
 * prefab hidden, then on Execute shows it at a world pose or under a parent, emits its particles
 * and schedules Release after the lifetime. While attached, a DestroyNotificator on the parent
 * releases the effect when the parent is destroyed.
 */
using UniRx;
using Helpers;
using System;
using UnityEngine;


namespace EffectSystem
{
    public interface IEffect
    {
        string Name { get; }

        Transform Root { get; }

        IEffectSettings Settings { get; }

        bool IsPlaying { get; }

        event Action<IEffect> onReleased;

        void Update();

        void Destroy();

        void Execute(Vector3 pos, Quaternion rot);

        void Execute(Transform parent);

        void Execute(string filtreNameEffect);

        void Execute();

        void Pause();

        void Resume();

        void Stop();

        void Release();

        void Attach(Transform parent);
    }

    [System.Serializable]
    public class SingleEffectSettings: IEffectSettings
    {
        /// <summary>
        /// Each call builds a new SingleEffect from these settings, so every effect instantiates
        /// its own copy of the prefab.
        /// </summary>
        public virtual IEffect CreateEffect() { return new SingleEffect(this); }


        [FieldCommentAttribute(Name = "Префаб")]
        public GameObject prefab;

        [FieldCommentAttribute(Name = "Вкл. в иерархию цели")]
        public bool useTargetAttach;

        [FieldCommentAttribute(Name = "Время жизни")]
        public float lifeTime = 3;


        public string Name
        {
            // Uses Unity's object truth test, so a missing or destroyed prefab gives a null name.
            get { return prefab? prefab.name: null; }
        }

        public bool UseTargetAttach
        {
            get { return useTargetAttach; }
        }

        public bool DontUsedPooling
        {
            get;
            private set;
        }

    }

    public class SingleEffect : BaseEffect
    {
        SingleEffectSettings settings;

        protected ParticleSystem[] particleSystems;
        protected ParticleEmitter[] particleEmitters;

        protected DestroyNotificator parentDestroyNotificator;

        public SingleEffect(SingleEffectSettings settings)
            :base(settings)
        {
            this.settings = settings;
            // Without a prefab nothing is instantiated and gameObject stays unset, so the Execute
            // methods skip the visual part but still schedule the lifetime release.
            if (this.settings.prefab != null)
            {
                gameObject = GameObject.Instantiate(this.settings.prefab) as GameObject;
                transform  = gameObject.transform;
                // Passing true also collects components on inactive children. The lookups are
                // cached once here, so children added later are not emitted.
                particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>(true);
                particleEmitters = gameObject.GetComponentsInChildren<ParticleEmitter>(true);

                gameObject.SetActive(false);
            }
        }

        public override void Execute(Vector3 pos, Quaternion rot)
        {
            if (gameObject != null)
            {
                // Detaching first makes the position and rotation below world values, even if the
                // effect was attached earlier.
                transform.parent = null;
                transform.position = pos;
                transform.rotation = rot;

                gameObject.SetActive(true);

                foreach (var particleSystem in particleSystems)
                {
                    particleSystem.Emit(particleSystem.particleCount);
                }
                foreach (var emitter in particleEmitters)
                {
                    emitter.Emit();
                }
            }

            // Any earlier timer is disposed, so executing again restarts the countdown: with
            // lifeTime 3, executing at 0 s and again at 2 s releases at 5 s.
            if (releaseTimer != null)
                releaseTimer.Dispose();
            // A lifeTime of zero or less schedules nothing, so the effect stays active until Stop
            // or Release is called.
            if (settings.lifeTime > 0)
            {
                releaseTimer = Observable.Timer(TimeSpan.FromSeconds(settings.lifeTime))
                    .Subscribe(x =>
                    {
                        Release();
                    });
            }
        }

        public override void Execute(Transform parent)
        {
            if (gameObject != null)
            {
                // Attach also hooks the parent's destruction; the zeroed local pose then puts the
                // effect at the parent's origin, with the parent's orientation.
                Attach(parent);
                transform.localPosition = Vector3.zero;
                transform.localEulerAngles = Vector3.zero;

                gameObject.SetActive(true);

                foreach (var particleSystem in particleSystems)
                {
                    particleSystem.Emit(particleSystem.particleCount);
                }
                foreach (var emitter in particleEmitters)
                {
                    emitter.Emit();
                }
            }

            if (releaseTimer != null)
                releaseTimer.Dispose();
            if (settings.lifeTime > 0)
            {
                releaseTimer = Observable.Timer(TimeSpan.FromSeconds(settings.lifeTime))
                    .Subscribe(x =>
                    {
                        Release();
                    });
            }
        }

        public override void Stop()
        {
            if (gameObject != null)
            {
                gameObject.SetActive(false);
            }

            CancelTimers();
        }

        public override void Release()
        {
            // Unhooking first stops a later destruction of the parent from calling Release a
            // second time.
            if (parentDestroyNotificator != null)
            {
                parentDestroyNotificator.onDestroy -= OnParentDestroy;
            }

            Stop();
            base.Release();
        }

        public override void Attach(Transform parent)
        {
            if (transform != null)
            {
                transform.parent = parent;
                // The previous parent's notificator is unhooked before switching; otherwise
                // destroying the old parent would still release this effect.
                if (parentDestroyNotificator != null)
                {
                    parentDestroyNotificator.onDestroy -= OnParentDestroy;
                }

                if (parent != null)
                {
                    // A parent without a DestroyNotificator gets one added. Several effects on the
                    // same parent share that component, and each subscribes its own handler.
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

        void OnParentDestroy()
        {
            Release();
        }
    }
}
