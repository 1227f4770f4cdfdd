/*
 * Zone map settings set in the Inspector: the two side colours, the texture size in pixels, the
 * initial split fraction, the field renderer, ship and colony radii in map units, and the zeroAxis
 * frame.
 */
using UnityEngine;

namespace Battleships.ColorZones
{
    public class ColorZonesSettings : MonoBehaviour
    {
        public Color side1;
        public Color side2;
        public int sizeX = 256;
        public int sizeY = 128;
        public int sizeDist = 64;
        public float startDeriveColor01;
        public MeshRenderer field;

        public float radiusShip;
        public float radiusColony;
        public Transform zeroAxis;
    }  
}
