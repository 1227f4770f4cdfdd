/*
 * Plays a timed particle effect for a weapon. Execute parents and activates the object, starts
 * every particle system and emitter, and records the start time. Update then stops the effect once
 * settings.lifeTime has passed while the object is active.
 */
using UnityEngine;
using Helpers;
using GameData.DomainObjects.WeaponSystem;
using EffectSystem;

namespace DorriRo.WeaponSystem
{
    public class WeaponEffect : SingleEffect
    {
        WeaponEffectSettings settings;
        
        protected float startTime;
        
        public WeaponEffect(WeaponEffectSettings settings) : base(settings)
        {
            this.settings = settings;

            gameObject.transform.localPosition = Vector3.zero;
        }

        public override void Execute()
        {
            // Without a parent argument, the effect replays under its current parent. If its
            // object is already gone, it is released instead.
            if (gameObject != null && transform != null)
            {
                Execute(transform.parent);
            }
            else
            {
                Release();
            }
        }

        public override void Execute(Transform parent)
        {
            if (gameObject != null)
            {
                transform.parent = parent;
                
                gameObject.SetActive(true);

                foreach (var particleSystem in particleSystems)
                    particleSystem.Play(false);
                
                foreach (var particleEmitter in particleEmitters)
                    particleEmitter.Emit();

                startTime = Time.time;
            }
        }

        public override void Update()
        {
            if (!gameObject.activeSelf)
                return;

            // The lifetime runs from the last Execute, so re-executing an active effect restarts
            // the timer.
            if (Time.time > startTime + settings.lifeTime)
            {
                Stop();
            }
        }
        
        public override void Attach(Transform parent)
        {
            if (transform != null)
            {
                HierarchyHelpers.SetParentRelative(transform, parent);
            }
        }
        
        public void SetLayer(int layer)
        {
            Layer.Set(gameObject, layer, true);
        }
    }
}
