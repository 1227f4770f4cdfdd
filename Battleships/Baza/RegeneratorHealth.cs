/*
 * Calls a callback with a fixed regeneration amount once per second, through a coroutine run by
 * TaskManager, until Stop is called. Start replaces the stored task, so Stop only reaches the most
 * recent one.
 */
using System;
using System.Collections;
using Gamemaker;
using UnityEngine;

namespace Battleships.Baza
{
    public class RegeneratorHealth
    {
        [Serializable]
        public class RegeneratorHealthData
        {
            public float regenerationAmountPerSecond;
        }
        
        TaskManager.Task task;
        
        RegeneratorHealthData data;

        public RegeneratorHealth(RegeneratorHealthData data)
        {
            this.data = data;
        }
        
        public void Start(Action<float> health)
        {
            task = new TaskManager.Task(Regeneration(health), true);
        }

        public void Stop()
        {
            task?.Stop();
        }
        
        IEnumerator Regeneration(Action<float> health)
        {
            while (true)
            {
                // The callback runs before the wait, so the first call happens right away and each
                // later call comes one second after the previous one.
                health(data.regenerationAmountPerSecond);
                yield return new WaitForSeconds(1);
            }
        }
    }
}
