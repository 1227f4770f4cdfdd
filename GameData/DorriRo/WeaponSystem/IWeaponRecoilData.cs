/*
 * A recoil view: the angle offset and delta as 2D vectors, with a reset.
 */
using UnityEngine;

namespace DorriRo.WeaponSystem
{
    public interface IWeaponRecoilData
    {
        Vector2 RecoilAngleOffset { get; }
        Vector2 RecoilAngleDelta { get; }
        void RecoilReset();
    }
}
