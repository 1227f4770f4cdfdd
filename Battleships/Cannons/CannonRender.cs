/*
 * Controls the scene object of one cannon. It caches the CannonRenderSettings component and the
 * transform, and uses a child named "Muzzle" as the spawn point for projectiles and fire effects.
 * It switches between id-tagged model variants and plays a fire effect that is created on the
 * first shot. Dispose only drops references, while Destroy tears down the effect and the
 * GameObject. Because Dispose nulls Transform, Destroy has to come first if both are called.
 */
using EffectSystem;
using Gamemaker.Misc;
using Helpers;
using System;
using System.Linq;
using UnityEngine;
namespace Battleships.Cannons
{   
    public class CannonRender : IDisposable
    {
        protected GameObject model;
        protected CompoundEffect effectFire;
        protected CannonRenderSettings settings;

        public Transform Transform { get; private set; }
        public Transform SourceBallPoint { get; private set; }
        /// <summary>
        /// The getter returns Vector3.zero once Transform has been cleared. The setter writes the
        /// local rotation, so the direction is taken relative to the parent.
        /// </summary>
        public Vector3 Direction { get { if (Transform == null) return Vector3.zero; else return Transform.forward; } private set { Transform.localRotation = Quaternion.LookRotation(value, Vector3.up); } }

        public CannonRender(GameObject modelInstance)
        {
            model = modelInstance;
            settings = modelInstance.GetComponent<CannonRenderSettings>();
            this.Transform = modelInstance.GetComponent<Transform>();
            // If no Muzzle child is found, SourceBallPoint stays null.
            GameObject points = HierarchyHelpers.FindGameObject(model, "Muzzle", false);
            if (points != null)
            {
                SourceBallPoint = model != null ? points.transform : null;
            }
        }

        public void Dispose()
        {
            model = null;
            settings = null;
            effectFire = null;
            Transform = null;
            SourceBallPoint = null;
        }

        public void Destroy()
        {
            effectFire?.Destroy();
            if(Transform != null)
            {
                GameObject.Destroy(Transform.gameObject);
            }
        }

        public void LookAt(Vector3 point)
        {
            // Flattens the target to the cannon's own height so it turns only about the vertical
            // axis. For example, target (5, 9, 3) with the cannon at y = 2 becomes (5, 2, 3).
            point.y = Transform.position.y;
            Transform.LookAt(point);
        }

        public void RenderShell()
        {

        }

        public void Fire()
        {
            // The effect is built once from settings.effectFire and reused on later shots.
            if (effectFire == null)
            {
                effectFire = new CompoundEffect(settings.effectFire);
            }

            // Without a muzzle point the effect runs without its root being moved.
            if (SourceBallPoint != null)
            {

                effectFire.Root.position = SourceBallPoint.position;
                effectFire.Execute();
            }
            else
            {
                effectFire.Execute();
            }
        }

        public void SetModel(string id)
        {
            GameObject newModel = null;
            // Every variant is deactivated first, then only the one whose id matches is enabled.
            // With no match, all stay hidden and SourceBallPoint keeps its previous value.
            if (settings.cannonModels.Count > 0)
            {
                settings.cannonModels.ForEach((x) => x.go.SetActive(false));
                newModel = settings.cannonModels.FirstOrDefault((x) => x.id == id)?.go.gameObject;
                newModel?.SetActive(true);
            }
            if (newModel != null)
            {
                GameObject points = HierarchyHelpers.FindGameObject(newModel, "Muzzle", false);
                if (points != null)
                {
                    SourceBallPoint = model != null ? points.transform : null;
                }
            }
        }
    }
}
