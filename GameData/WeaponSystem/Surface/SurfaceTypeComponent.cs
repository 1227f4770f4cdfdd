/*
 * A surface type and sub type set in the inspector for an object; SurfaceManager checks it before
 * any texture lookup.
 */
using Common.Data.Surface;
using UnityEngine;

namespace WeaponSystem.Surface
{
    public class SurfaceTypeComponent : MonoBehaviour
    {
        [SerializeField]
        private SurfaceType surfaceType;

        public SurfaceType SurfaceType
        {
            get
            {
                return this.surfaceType;
            }
            set
            {
                this.surfaceType = value;
            }
        }

        public string SubType
        {
            get
            {
                return subType;
            }
            set
            {
                subType = value;
            }
        }

        /// <summary>
        /// Defaults to an empty string, so SubType stays non-null unless it is set to null.
        /// </summary>
        [SerializeField]
        private string subType = "";
    }
}
