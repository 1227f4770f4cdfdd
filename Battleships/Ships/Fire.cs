/*
 * Times a burning effect: once activated, it calls onDamage every intervalDamage seconds until
 * durationDamage seconds pass with no further AddFire, then raises onFinish. The work runs as a
 * TaskManager coroutine held in damageTask.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Helpers;
using TaskManager;
using UnityEngine;

namespace Battleships.Ships
{
    public class Fire
    {
        private Action onDamage;

        [Serializable]
        public class FireData
        {
            public float durationDamage;
            public float intervalDamage;
        }
        
        private FireData data;
        private Action   onFinish;
        
        private Task     damageTask;
        private float time = 0;

        
        public Fire(FireData data)
        {
            this.data = data;
        }

        public void Destroy()
        {
            damageTask?.Stop();
            damageTask = null;
            onDamage   = null;
            onFinish   = null;
            data       = null;
        }

        public void Activate(Action onDamage, Action onFinish)
        {
            IsActive = true;
            this.onFinish = onFinish;
            this.onDamage = onDamage;
            damageTask    = new Task(Damage(), true);
        }

        /// <summary>
        /// Restarts burning with the callbacks stored by the earlier two-argument Activate, or with
        /// none if that was never called.
        /// </summary>
        public void Activate()
        {
            IsActive = true;
            damageTask  = new Task(Damage(), true);
        }

        /// <summary>
        /// Stops the timer without raising onFinish.
        /// </summary>
        public void Deactivate()
        {
            IsActive = false;
            damageTask?.Stop();
        }

        public bool IsActive { get; private set; }

        /// <summary>
        /// Resets the end time to durationDamage from now rather than adding to it: with duration
        /// 5, a call at 3 s moves the end from 5 s to 8 s.
        /// </summary>
        public void AddFire()
        {
            time = Time.time + data.durationDamage;
        }

        /// <summary>
        /// Damage is applied after each wait, so the first hit comes one interval after activation.
        /// </summary>
        private IEnumerator Damage()
        {
            var interval = new WaitForSeconds(data.intervalDamage);
            
            time = Time.time + data.durationDamage;
            // The deadline is checked before the wait, so one last onDamage can arrive up to one
            // interval after it passes.
            while (time > Time.time)
            {
                yield return interval;
                onDamage?.Invoke();
            }

            IsActive = false;
            
            onFinish?.Invoke();
        }
    }
}
