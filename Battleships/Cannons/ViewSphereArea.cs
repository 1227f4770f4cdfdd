/*
 * Once a second, gathers into PartObjects the parts within data.radius of the view point whose tag
 * is listed and whose owner passes onSpecialPass, clearing the list first. Activate starts the
 * scan as a task, and Deactivate and Destroy stop it. The static GetLook returns components found
 * along a sphere cast, with one entry per hit.
 */
using Gamemaker.Misc;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dest.Math;

namespace Battleships.Cannons
{
    public class ViewSphereArea : IViewArea
    {
        private Transform viewPoint;
        private ViewSphereZoneData data;

        private TaskManager.Task task;

        public List<PartObject> PartObjects { get; private set; }

        public ViewSphereArea(ViewSphereZoneData data, Transform viewPoint)
        {
            this.data = data;
            PartObjects = new List<PartObject>();
            this.viewPoint = viewPoint;
        }

        public void Destroy()
        {
            task?.Stop();
        }

        public void Activate(List<string> parts, Func<object, bool> onSpecialPass)
        {
            task = new TaskManager.Task(ViewZone(parts, onSpecialPass));
        }

        public void Deactivate()
        {
            task?.Stop();
            task = null;
        }

        private IEnumerator ViewZone(List<string> parts, Func<object, bool> onSpecialPass)
        {
            while (true)
            {
                PartObjects.Clear();

                // OverlapSphere returns colliders that touch the sphere, so a large part can be
                // included while its centre lies outside the radius. No layer mask is applied.
                Collider[] cols = Physics.OverlapSphere(viewPoint.position, data.radius);
                if (cols.Length > 0) foreach (Collider col in cols)
                    {
                        PartObject partObj = col.gameObject.GetComponent<PartObject>();
                        // onSpecialPass is called without a null check, so Activate needs a
                        // filter, unlike ViewRayArea.
                        if (partObj != null && parts.Contains(partObj.tag) && onSpecialPass(partObj.Owner))
                        {
                            PartObjects.Add(partObj);
                        }
                    }

                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Entries are null where the hit object lacks T, and an empty cast returns null rather
        /// than an empty list.
        /// </summary>
        public static List<T> GetLook<T>(Vector3 from, Vector3 dir, float radius, float distance, int layerMask) where T : MonoBehaviour
        {
            Ray ray = new Ray(from, dir);
            RaycastHit[] raycastHit = Physics.SphereCastAll(ray, radius, distance, layerMask);

            if (raycastHit.Length > 0) return raycastHit.ToList().ConvertAll(x => x.collider.gameObject.GetComponent<T>());
            else return null;
        }

        /// <summary>
        /// Strict distance test from the view point's position, so a point exactly at radius counts
        /// as outside.
        /// </summary>
        private bool PointInclude(Vector3 pos)
        {
            return Vector3.Distance(pos, viewPoint.position) < data.radius;
        }

        private bool BoxInclude(Box3 obj)
        {
            return true;
        }

        [Serializable]
        public class ViewSphereZoneData
        {
            /// <summary>
            /// Scan radius in world units around the view point.
            /// </summary>
            public float radius;
        }
    }
}
