/*
 * Inspector list that pairs a material key with a compound effect to play on impact.
 */
using System;
using System.Collections.Generic;
using EffectSystem;
using UnityEngine;

namespace Battleships.Effects
{
    public class ImpactStorage : MonoBehaviour
    {
        [Serializable]
        public class ImpactEffect {
	        public string          keyMaterials;
	        public EffectCompoundSettings   effect;
        }
        
        
        public List<ImpactEffect> effects = new List<ImpactEffect>();
    }
}
