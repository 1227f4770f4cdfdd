/*
 * Inspector-filled component read by ShipRender: effect settings for destroy, spawn and fire, plus
 * per-side materials and colors and the renderer to tint.
 */
using EffectSystem;
using UnityEngine;

namespace Battleships.Ships
{
    public class ShipRenderSettings : MonoBehaviour
    {
        public EffectCompoundSettings destroy;
        public EffectCompoundSettings spawn;
        public EffectCompoundSettings fire;
        
        public Material Side1;
        public Material Side2;

        public Color Side1Color;
        public Color Side2Color;
        
        public SpriteRenderer balloonSprite;
        public SkinnedMeshRenderer ballonSkinMesh;
    }
}
