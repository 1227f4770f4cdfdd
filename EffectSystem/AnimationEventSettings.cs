/*
 * Maps string keys to compound effect settings, and when CallEvent(string) is invoked it runs the
 * effect of the first entry whose key matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace EffectSystem
{
    public class AnimationEventSettings : MonoBehaviour
    {
        [System.Serializable]
        public class EventCall
        {
            public string key;
            public EffectCompoundSettings effect;
            public IEffect cacheEffect;
        }
        
        public List<EventCall> events = new List<EventCall>();

        public void CallEvent(string arg)
        {
            var ev = events.FirstOrDefault(x => x.key == arg);
            if (ev != null)
            {
                // The effect is built on the first call for that key and the cached instance is
                // reused afterwards; an unmatched key does nothing.
                if (ev.cacheEffect == null)
                {
                    ev.cacheEffect = ev.effect.CreateEffect();
                }
                ev.cacheEffect.Execute();
            }
        }

        public void CallEvent(float arg)
        {
        }

        public void CallEvent(int arg)
        {
        }

        public void CallEvent(UnityEngine.Object arg)
        {
        }
    }
}
