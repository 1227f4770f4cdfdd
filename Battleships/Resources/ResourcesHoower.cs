/*
 * Pulls resource icons toward a magnet RectTransform. AddResource runs Hoowering as a TaskManager
 * task for each resource and keeps it in tweens. When that task finishes, it is removed from the
 * list, onHoowered is called and the resource is released. Hoowering picks a random duration
 * between speedMin and speedMax, then each frame lerps from the start position toward the magnet's
 * current position and adds a curve offset. Deactivate and Destroy stop every running tween.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Gamemaker.Patterns.Pool;
using TaskManager;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Battleships.Resources
{
    public class ResourcesHoower
    {
        [Serializable]
        public class ResourcesHoowerData
        {
            public float speedMin;
            public float speedMax;
            public PositionTweenCurve.Data curveChangePos;
        }
        
        public event Action onRelease;
        public Action<ResourceRender2D> onHoowered;
        private readonly List<Task> tweens = new List<Task>();
        private RectTransform magnit;
        private ResourcesHoowerData data;
        private PositionTweenCurve curve;
        
        public ResourcesHoower(GameObject magnit, ResourcesHoowerData data)
        {            
            this.magnit = magnit.GetComponent<RectTransform>();
            this.data = data;
        }

        public void Destroy()
        {
            this.Deactivate();
            this.tweens.ForEach(x => x.Stop());
            this.tweens.Clear();

            onHoowered = null;
        }

        /// <summary>
        /// Only swaps the target; Deactivate stops tweens but keeps the current magnet.
        /// </summary>
        public void Activate(GameObject magnit)
        {
            this.magnit = magnit.GetComponent<RectTransform>();
        }
        
        public void Deactivate()
        {
            this.tweens.ForEach(x => x.Stop());
            this.tweens.Clear();
        }
        
        public void AddResource(ResourceRender2D resource)
        {
            var task = new Task(Hoowering(resource));
            this.tweens.Add(task);
            // The handler ignores the manual flag, so whenever Finished is raised the resource is
            // reported and released.
            task.Finished += (manual) =>
            {
                this.tweens.Remove(task);
                onHoowered?.Invoke(resource);
                resource.Release();
            };
        }

        public IEnumerator Hoowering(ResourceRender2D resource)
        {         
            var time = Random.Range(this.data.speedMin, this.data.speedMax);
            var pos = resource.Transform.position;
            // srcTime keeps the chosen duration while time restarts near zero, so time/srcTime is
            // the progress from 0 to 1.
            var srcTime = time;
            time = 0.001f;
            // Created once and shared, so every resource handled by this instance uses the same
            // random scale factor.
            if (curve == null)
            {
                curve = new PositionTweenCurve(data.curveChangePos);
                curve.Activate();
            }
            
            // Stops at 99 % progress: with a 2 s duration, the loop ends once elapsed time passes
            // 1.98 s, leaving the resource at its last lerped position.
            while (time/srcTime < 0.99f)
            {
                time += Time.smoothDeltaTime;
                if (resource.Transform != null)
                {
                    // The magnet position is read every frame, so a moving target is followed.
                    resource.Transform.position = this.curve.UseCurve(Vector3.Lerp(pos, magnit.position, time/srcTime), time/srcTime);
                }      
                yield return null;
            }
        }
    }
}
