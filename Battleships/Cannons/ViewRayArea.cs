/*
 * Every intervalCast seconds, casts one ray from a ViewPoint. When the first hit on data.layerMask
 * is a PartObject with a listed tag whose owner the filter does not reject, the hit is recorded in
 * Objects and PartObjects and reported through onResultHit. Both lists are cleared at the start of
 * each pass, so they hold at most one entry. The static IsLook and GetLook helpers do one-off
 * raycasts for callers that do not need the periodic task.
 */
using Gamemaker.Misc;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Battleships.Ships;

namespace Battleships.Cannons
{
    public class ViewRayArea : IViewArea
    {
        /// <summary>
        /// Holds Resulthit values, stored as object.
        /// </summary>
        public List<object> Objects { get; }
        public List<PartObject> PartObjects { get; private set; }

        private ViewRayAreaData data;
        private ViewPoint viewPoint;

        private TaskManager.Task task;

        /// <summary>
        /// Invoked on every pass that finds a qualifying part, not only when the result changes.
        /// </summary>
        private Action<Resulthit> onResultHit;
        private List<string> parts;

        public ViewRayArea(ViewRayAreaData data, ViewPoint viewPoint, Action<Resulthit> onResultHit)
        {
            this.data = data;
            Objects = new List<object>();
            PartObjects = new List<PartObject>();
            this.viewPoint = viewPoint;
            this.onResultHit = onResultHit;
        }

        public void Destroy()
        {
            Objects.Clear();
            task?.Stop();
        }

        public static bool IsLook(Vector3 from, Vector3 dir, ViewRayAreaData data)
        {
            Ray ray = new Ray(from, dir);
            // True on any hit within maxDistance on the mask, whatever is hit.
            return Physics.Raycast(ray, data.maxDistance, data.layerMask.value);
        }

        public static bool IsLook(Vector3 from, Vector3 dir, ViewRayAreaData data, PartObject target)
        {
            // Casts on all layers rather than data.layerMask. It is true only when the nearest
            // collider hit carries exactly target.
            return GetLook<PartObject>(from, dir, data.maxDistance) == target;
        }

        /// <summary>
        /// Only the nearest collider is examined. Returns null on a miss or when that collider
        /// lacks T.
        /// </summary>
        public static T GetLook<T>(Vector3 from, Vector3 dir, float distance) where T : MonoBehaviour
        {
            Ray ray = new Ray(from, dir);
            if (Physics.Raycast(ray, out RaycastHit raycastHit, distance))
            {
                return raycastHit.collider.gameObject.GetComponent<T>();
            }
            else return null;
        }

        public static T GetLook<T>(Vector3 from, Vector3 dir, float distance, int layerMask) where T : MonoBehaviour
        {
            Ray ray = new Ray(from, dir);
            if (Physics.Raycast(ray, out RaycastHit raycastHit, distance, layerMask))
            {
                return raycastHit.collider.gameObject.GetComponent<T>();
            }
            else return null;
        }

        /// <summary>
        /// Callback form: onDetect runs only when the nearest hit carries T, and nothing runs on a
        /// miss.
        /// </summary>
        public void GetLook<T>(Vector3 from, Vector3 dir, float distance, Action<T> onDetect) where T : MonoBehaviour
        {
            Ray ray = new Ray(from, dir);
            RaycastHit hitInfo = new RaycastHit();
            if (Physics.Raycast(ray, out hitInfo, distance))
            {
                T t = hitInfo.collider.gameObject.GetComponent<T>();
                if (t != null)
                {
                    onDetect?.Invoke(t);
                }
            };
        }

        /// <summary>
        /// Unlike the other view areas, parts is kept in a field that Updater reads on each pass.
        /// </summary>
        public void Activate(List<string> parts, Func<object, bool> onSpecialPass)
        {
            task = new TaskManager.Task(Updater(onSpecialPass));
            this.parts = parts;
        }

        public void Deactivate()
        {
            Objects.Clear();

            task?.Stop();
            task = null;
        }

        private IEnumerator Updater(Func<object, bool> onSpecialPass)
        {

            while (true)
            {
                Objects.Clear();
                PartObjects.Clear();
                // Stops when the view point has no point, leaving both lists empty.
                if (viewPoint.point == null) yield break;

                RaycastHit hit;

                // Ray length comes from the magnitude of viewPoint.dir, not data.maxDistance; a
                // dir of length 50 scans 50 units.
                if (Physics.Raycast(viewPoint.Ray, out hit, viewPoint.dir.magnitude, (int)data.layerMask))
                {
                    PartObject partObj = hit.collider.gameObject.GetComponent<PartObject>();
                    // A null filter lets every owner through, because null != false is true. Only
                    // an explicit false rejects an owner.
                    if (partObj != null && parts.Contains(partObj.tag) && onSpecialPass?.Invoke(partObj.Owner) != false)
                    {
                        Resulthit r = new Resulthit()
                        {
                            hitInfo = hit,
                            hitPart = partObj
                        };
                        Objects.Add(r);
                        PartObjects.Add(partObj);
                        onResultHit?.Invoke(r);
                    }
                }

                yield return new WaitForSeconds(data.intervalCast);
            }
        }

        [Serializable]
        public class ViewRayAreaData
        {
            public float maxDistance;
            public LayerMask layerMask;
            /// <summary>
            /// Seconds between casts in Updater.
            /// </summary>
            public float intervalCast = 1f;
        }
    }
}
