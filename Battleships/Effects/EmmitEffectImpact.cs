/*
 * Plays a pooled impact effect each time the ReceiveImpact component on the same object reports a
 * hit. Start requires ReceiveImpact and MaterialObject on this object, then subscribes a handler.
 * The handler builds a key from the incoming material and this object's surface name, and reuses a
 * non-playing effect from the first pool entry whose key contains both parts. If there is none, it
 * asks Create to instantiate one from the ImpactStorage entry whose keyMaterials contain both. The
 * effect is moved to the collision point, turned to face along the surface normal, and executed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EffectSystem;
using Gamemaker.Misc;
using UnityEngine;
using ReceiveImpact = Gamemaker.Misc.ReceiveImpact;

namespace Battleships.Effects
{
    public class EmmitEffectImpact : MonoBehaviour
    {
        public ImpactStorage effectsImpact;
        public Dictionary<string, List<IEffect>> effectpool = new Dictionary<string, List<IEffect>>();

        public void Start()
        {
            this.effectpool = new Dictionary<string, List<IEffect>>();
            var receiveImpact = this.gameObject.GetComponent<ReceiveImpact>();
            
            if (receiveImpact == null)
            {
                throw new Exception("Component ReceiveImpact dont found!");
            }

            var materalObject2 = this.gameObject.GetComponent<MaterialObject>();
            if (materalObject2 == null)
            {
                throw new Exception("Component MaterialObject dont found!");
            }
            
            receiveImpact.onImpact += (data) => 
            {
                // Each part ends with "#", so materials "steel" and "wood" give "steel#" and
                // "wood#", and the pool key "steel#wood#"; the Contains checks below and in Create
                // look for these suffixed parts.
                var keyMaterial1 = data.materialObject1 + "#";
                var keyMaterial2 = materalObject2.nameSurface + "#";
                var keyEffect = $"{keyMaterial1}{keyMaterial2}";
                // Adding the list first lets the lookup below always find an entry with a non-null
                // list, and lets the Add further down run without a missing-key exception.
                if(!effectpool.ContainsKey(keyEffect))
                    this.effectpool.Add(keyEffect, new List<IEffect>());
                var effect = this.effectpool.FirstOrDefault(x => x.Key.Contains(keyMaterial1) && x.Key.Contains(keyMaterial2)).Value.FirstOrDefault(x => !x.IsPlaying) ;

                IEffect effectSpawn = effect;
                if (effect == null)
                {
                    effectSpawn = Create(data, keyMaterial1, keyMaterial2);
                    // No configured effect matches this material pair, so nothing plays; the empty
                    // list stays in the pool for later hits.
                    if (effectSpawn == null)
                        return;
                    this.effectpool[keyEffect].Add(effectSpawn);
                }                
                
                effectSpawn.Root.position = data.pointWorldCollision;
                // Looking at a point one normal-length away from the effect turns its forward axis
                // along the collision normal.
                effectSpawn.Root.LookAt(effectSpawn.Root.position + data.normalWorldCollision);
                effectSpawn.Execute();                
            };
        }

        private IEffect Create(ReceiveImpact.ImpactData data, string keyMaterial1, string keyMaterial2)
        {
            // Takes the first configured entry that contains both keys; each call instantiates a
            // fresh copy of that entry's prefab.
            var impactEffect = this.effectsImpact.effects.FirstOrDefault(t => t.keyMaterials.Contains(keyMaterial1) && t.keyMaterials.Contains(keyMaterial2));
            if (impactEffect != null)
            {
                var e = UnityEngine.Object.Instantiate(impactEffect.effect.gameObject).GetComponent<EffectCompoundSettings>();
                var effect = e.CreateEffect();
                return effect;
            }
            else return null;
        }
    }
}
