/*
 * Declares the effect contracts: a manager creates and releases effects and finds predefined
 * settings by name, while settings build effects and report attach and pooling flags.
 */
using System;
using UnityEngine;
using Object = System.Object;

namespace EffectSystem
{
    public interface IEffectManager
    {
        IEffect CreateEffect(IEffectSettings settings);
        void ReleaseEffect(IEffect effect);
        IEffectSettings FindPredefinedEffect(string name);
    }

    public interface IEffectSettings
    {
        string Name {get; }
        IEffect CreateEffect();
        bool UseTargetAttach { get; }
        bool DontUsedPooling { get; }
    }
}
