/*
 * Steering variant whose obstacle check sphere-casts from the ship and ignores hits on parts whose
 * tag contains a configurable marker.
 */
namespace Battleships.Ships {
    using System;
    using Gamemaker.Misc;
    using UnityEngine;

    public class SteerOccupation : Steer {
        protected SteerOccupationData data;

        public SteerOccupation(GameObject model, SteerData data) : base(model, data) {
            // Expects a SteerOccupationData; `as` yields null for any other SteerData.
            this.data = data as SteerOccupationData;
        }

        public override void Dispose() {
            this.data = null;
            base.Dispose();
        }

        /// <summary>
        /// point is an offset: the cast runs along its direction for its length, with the body
        /// width as radius, so (0,0,5) probes 5 units along +Z. A PartObject hit whose tag contains
        /// ignoreTagPartObject counts as no obstacle, and an empty setting turns that filter off.
        /// </summary>
        public override object ContactObstacle(Vector3 point) {
            ray = new Ray(this.Transform.position, point);
            if (Physics.SphereCast(ray, this.data.sizeXBody, out this.hit, point.magnitude)) {
                var part = this.hit.collider?.gameObject.GetComponent<PartObject>();
                if (part != null &&
                    !string.IsNullOrEmpty(data.ignoreTagPartObject) &&
                    part.tag.Contains(data.ignoreTagPartObject)) {
                    return null;
                }
                return hit.collider;
            }

            return null;
        }

        [Serializable]
        public class SteerOccupationData : SteerData {
            public string ignoreTagPartObject = "bounds";
        }
    }
}
