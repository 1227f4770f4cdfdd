/*
 * Records a pair of surface types in contact; the constructor sets both, and the fields stay
 * writable.
 */
using System;

namespace Common.Data.Surface
{
    [Serializable]
    public class SurfacesContactData
    {
        public SurfaceType surface1;
        public SurfaceType surface2;

        public SurfacesContactData(SurfaceType surface1, SurfaceType surface2)
        {
            this.surface1 = surface1;
            this.surface2 = surface2;
        }
    }
}
