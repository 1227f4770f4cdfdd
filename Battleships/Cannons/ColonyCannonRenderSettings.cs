/*
 * Component set in the Inspector that holds a colony cannon's destruction effect, its preview and
 * default materials, and the base cannon render settings.
 */
using EffectSystem;
using UnityEngine;

namespace Battleships.Cannons
{
    public class ColonyCannonRenderSettings:MonoBehaviour
    {
        public EffectCompoundSettings destroy;
        public Material previewMat;
        public Material defultMat;
        public CannonRenderSettings baseCannonSettings;
    }
}
