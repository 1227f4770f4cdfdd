/*
 * Inspector holder that EngineSteamRender looks up on an engine model: the transform to move and
 * the settings for the engine-work and two fan effects. Dispose only clears these references.
 */
using System;
using EffectSystem;
using UnityEngine;

namespace Battleships.Ships
{
    public class EngineSteamRenderSettings : MonoBehaviour, IDisposable
    { 
        public Transform             root;
        public EffectCompoundSettings fanLeftEffect;
        public EffectCompoundSettings fanRightEffect;
        public EffectCompoundSettings engineWork;
       

        public void Dispose()
        {
            root            = null;
            fanLeftEffect   = null;       
            fanRightEffect  = null;      
            engineWork      = null;            
        }
    }
}
