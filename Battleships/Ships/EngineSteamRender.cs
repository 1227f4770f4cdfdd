/*
 * Wraps the steam effects of an engine model: a working effect and left and right fan effects. It
 * also exposes the transform that Engine moves. Settings come from an EngineSteamRenderSettings
 * component on the model or its children, and each effect is created from its compound settings.
 */
using System;
using EffectSystem;
using UnityEngine;

namespace Battleships.Ships
{
    public class EngineSteamRender : IDisposable
    {
        private EngineSteamRenderSettings settings;

        public Transform Transform { get; }
       
        protected IEffect FanLeftEffect { get; set;} 
        protected IEffect FanRightEffect { get; set;} 
        protected IEffect EngineWorkEffect { get; set;} 
        
       
        
        /// <summary>
        /// Every effect is started at creation; the fans are stopped again at once while the
        /// engine-work effect keeps playing.
        /// </summary>
        public EngineSteamRender(GameObject engineModel)
        {
            settings           = engineModel.GetComponentInChildren<EngineSteamRenderSettings>();
            this.Transform  =  settings.root;
            this.FanLeftEffect   = RunEffect(settings.fanLeftEffect);
            // RunEffect returns null for a missing setting, so fanLeftEffect and fanRightEffect
            // must be assigned for these Stop calls to succeed.
            FanLeftEffect.Stop();
            this.FanRightEffect  = RunEffect(settings.fanRightEffect);
            FanRightEffect.Stop();
            this.EngineWorkEffect  = RunEffect(settings.engineWork);
        }
        
        /// <summary>
        /// Drops references without destroying the effects; Destroy is the call that tears them
        /// down.
        /// </summary>
        public void Dispose()
        {
            settings               = null;
            FanLeftEffect     = null; 
            FanRightEffect    = null; 
            EngineWorkEffect  = null; 
        }
        public void Destroy()
        {
            FanLeftEffect?.Destroy();
            FanRightEffect?.Destroy();
            EngineWorkEffect?.Destroy();
        }
        /// <summary>
        /// Starts only effects that are not already playing, so repeated calls every frame from
        /// Engine.Move do not restart them.
        /// </summary>
        public void Enable() {
            if (EngineWorkEffect.IsPlaying == false)
                EngineWorkEffect.Execute();
            if (FanLeftEffect.IsPlaying == false)
            {
                FanLeftEffect.Execute();
            }
            if (FanRightEffect.IsPlaying == false)
            {
                FanRightEffect.Execute();
            }
        }
        public void Disable()
        {
            if (EngineWorkEffect.IsPlaying == true)
                EngineWorkEffect.Stop();
            if (FanLeftEffect.IsPlaying == true)
                FanLeftEffect.Stop();
            if (FanRightEffect.IsPlaying == true)
                FanRightEffect.Stop();
        }
        
        /// <summary>
        /// Creates and immediately executes the effect, or returns null when no settings are given.
        /// </summary>
        private IEffect RunEffect(EffectCompoundSettings effectSetting)
        {
            if (effectSetting != null)
            {
                var newEffect = effectSetting.CreateEffect();
                newEffect.Execute();
                return newEffect;
            }
            return null;
        }
    }
}
