/*
 * Holds the settings, the GameObject, the Transform and two UniRx timer handles for subclasses,
 * and defines empty virtual hooks for execute, stop, attach, pause and resume. Release raises
 * onReleased with the effect itself. Destroy stops the effect, destroys its GameObject and
 * disposes both timers, while Dispose only drops references. The subclasses shown override the
 * hooks and call these base versions.
 */
using System;
using Helpers;
using UnityEngine;
using UniRx;

namespace EffectSystem
{
    public abstract class BaseEffect : IEffect
    {
        public event Action<IEffect> onReleased;

        protected GameObject gameObject;
        protected Transform transform;

        protected IDisposable releaseTimer;
        protected IDisposable executeTimer;

        private IEffectSettings settings;

        public BaseEffect(IEffectSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Reads through settings, so once Dispose has set it to null this getter throws
        /// NullReferenceException.
        /// </summary>
        public string Name
        {
            get
            {
                return settings.Name;
            }

        }

        public Transform Root
        {
            get
            {
                return transform;
            }
        }

        virtual public IEffectSettings Settings
        {
            get
            {
                return settings;
            }
        }

        public virtual void Update()
        {
        }

        public virtual void Execute(Vector3 pos, Quaternion rot)
        {
        }

        public virtual void Execute(Transform parent)
        {
        }

        public virtual void Execute()
        {
        }

        public virtual void Execute(string filtreNameEffect)
        {
        }

        public virtual void Stop()
        {
        }

        public virtual void Release()
        {
            if (onReleased != null)
            {
                onReleased(this);
            }
        }

        /// <summary>
        /// Only nulls references; disposing live timers is left to Destroy or CancelTimers, which
        /// must run before this.
        /// </summary>
        public virtual void Dispose()
        {
            releaseTimer = null;
            executeTimer = null;

            settings = null;
            onReleased = null;
            gameObject = null;
            transform = null;
        }

        public virtual void Destroy()
        {
            // Stop runs first, while gameObject and the timers are still set, so overrides can
            // still use them.
            Stop();

            if (gameObject != null)
            {
                UnityEngine.Object.Destroy(gameObject);
            }

            if (releaseTimer != null)
                releaseTimer.Dispose();
            
            if (executeTimer != null)
                executeTimer.Dispose();
        }

        /// <summary>
        /// Unlike Destroy, this also nulls the handles, so later null checks see no timer.
        /// </summary>
        protected void CancelTimers()
        {
            if (executeTimer != null)
            {
                executeTimer.Dispose();
                executeTimer = null;
            }

            if (releaseTimer != null)
            {
                releaseTimer.Dispose();
                releaseTimer = null;
            }
        }

        virtual public void Attach(Transform parent)
        {
        }

        virtual public bool IsPlaying
        {
            get;
            protected set;
        }

        virtual public void Pause()
        {
        }

        virtual public void Resume()
        {
        }
    }
}
