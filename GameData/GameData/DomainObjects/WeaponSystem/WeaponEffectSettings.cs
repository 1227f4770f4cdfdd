/*
 * Serializable SingleEffectSettings for weapon effects, with nothing added.
 */
using System;
using EffectSystem;

namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class WeaponEffectSettings : SingleEffectSettings
    {
    }
}
