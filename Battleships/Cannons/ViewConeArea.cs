/*
 * Once a second, collects into PartObjects the parts within data.radius of the view point that lie
 * inside a forward cone, whose tag is listed and whose owner passes onSpecialPass. Activate starts
 * the scan as a task, and Deactivate and Destroy stop it. The scan also ends by itself once the
 * view point is gone. The static GetLook returns components found along a sphere cast.
 */
using Gamemaker.Misc;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battleships.Cannons
{
    public class ViewConeArea : IViewArea
    {
        private Transform viewPoint;
        private ViewConeAreaData data;

        private TaskManager.Task task;

        public List<PartObject> PartObjects { get; private set; }

        public ViewConeArea(ViewConeAreaData data, Transform viewPoint)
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
                // Unity's overloaded null check also catches a destroyed Transform, so the task
                // ends without Deactivate.
                if (viewPoint == null) yield break;
                PartObjects.Clear();

                Collider[] cols = Physics.OverlapSphere(viewPoint.position, data.radius);
                if (cols.Length > 0) foreach (Collider col in cols)
                    {
                        Transform tr = col.transform;
                        // The cone test multiplies the cosine between forward and the direction to
                        // the collider by 90 instead of converting it to an angle. With
                        // angleDegree 45 the cosine must exceed 0.5, meaning within 60 degrees of
                        // forward. The direction uses the collider's transform position.
                        if (Vector3.Dot(viewPoint.forward.normalized, (tr.position - viewPoint.position).normalized) * 90 > data.angleDegree)
                        {
                            PartObject partObj = col.gameObject.GetComponent<PartObject>();
                            if (partObj != null && parts.Contains(partObj.tag) && onSpecialPass(partObj.Owner))
                            {
                                PartObjects.Add(partObj);
                            }
                        }
                    }

                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Returns one entry per hit, with null where the hit object lacks T. When nothing is hit
        /// it returns null rather than an empty list.
        /// </summary>
        public static List<T> GetLook<T>(Vector3 from, Vector3 dir, float radius, float distance, int layerMask) where T : MonoBehaviour
        {
            Ray ray = new Ray(from, dir);
            RaycastHit[] raycastHit = Physics.SphereCastAll(ray, radius, distance, layerMask);

            if (raycastHit.Length > 0) return raycastHit.ToList().ConvertAll(x => x.collider.gameObject.GetComponent<T>());
            else return null;
        }

        private bool PointInclude(Vector3 pos)
        {
            return Vector3.Distance(pos, viewPoint.position) < data.radius;
        }

        [Serializable]
        public class ViewConeAreaData
        {
            /// <summary>
            /// Compared against cosine times 90. A value of 0 accepts the whole front half, and 90
            /// or more accepts nothing.
            /// </summary>
            public float angleDegree;
            public float radius;
        }
    }
}
