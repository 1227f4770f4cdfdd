/*
 * A plain container that pairs a game object name with an impulse force vector and a point. It is
 * passed to IHitable.OnHit.
 */
using UnityEngine;

namespace DorriRo.Character.Avatars
{
    public class ImpulsData
    {
        public string nameGO;
        public Vector3 forceImpuls;
        public Vector3 point;

        public ImpulsData(string nameGo, Vector3 forceImpuls, Vector3 point)
        {
            this.nameGO = nameGo;
            this.forceImpuls = forceImpuls;
            this.point = point;
        }
    }
}
