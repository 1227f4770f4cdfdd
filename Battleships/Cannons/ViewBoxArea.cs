/*
 * Once a second, scans around a BoxCollider on the view point. It keeps PartObjects filled with
 * the parts found whose tag is in the requested list and whose owner passes the caller's filter.
 * Activate starts the scan as a task, and Deactivate or Destroy stops it. The list is cleared and
 * rebuilt on each pass, so readers see only the latest snapshot.
 */
using Gamemaker.Misc;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battleships.Cannons
{
    public class ViewBoxArea : IViewArea
    {
        private Transform viewPoint;
        /// <summary>
        /// Fetched from the view point's GameObject in the constructor, so that object must carry a
        /// BoxCollider.
        /// </summary>
        private BoxCollider data;

        private TaskManager.Task task;

        public List<PartObject> PartObjects { get; private set; }

        public ViewBoxArea(Transform viewPoint)
        {
            this.viewPoint = viewPoint;
            PartObjects = new List<PartObject>();
            data = viewPoint.gameObject.GetComponent<BoxCollider>();
        }

        public void Destroy()
        {
            task?.Stop();
        }

        public void Activate(List<string> parts, Func<object, bool> onSpecialPass)
        {
            task = new TaskManager.Task(ViewArea(parts, onSpecialPass));
        }

        public void Deactivate()
        {
            task?.Stop();
            task = null;
        }

        private IEnumerator ViewArea(List<string> parts, Func<object, bool> onSpecialPass)
        {
            Transform transformArea = data.GetComponent<Transform>();
            // World-space box size is the collider size multiplied per axis by lossyScale; a z
            // size of 4 under a scale of 2 gives 8. It is computed once, so later scale changes
            // are not picked up.
            Vector3 size = new Vector3(transformArea.lossyScale.x * data.size.x, transformArea.lossyScale.y * data.size.y, transformArea.lossyScale.z * data.size.z);

            while (true)
            {
                PartObjects.Clear();
                // The query is a sphere at the box's world centre with a radius of half the world
                // z size. With a z size of 8, anything within 4 units counts, whatever the x and y
                // sizes are.
                Collider[] cols = Physics.OverlapSphere(transformArea.TransformPoint(data.center), size.z / 2);
                if (cols.Length > 0) foreach (Collider col in cols)
                    {
                        PartObject partObj = col.gameObject.GetComponent<PartObject>();
                        // onSpecialPass is called without a null check, so Activate needs a
                        // non-null filter.
                        if (partObj != null && parts.Contains(partObj.tag) && onSpecialPass(partObj.Owner))
                        {
                            PartObjects.Add(partObj);
                        }
                    }
                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Tests against the collider's axis-aligned world bounds, so a rotated box is checked as
        /// its enclosing box.
        /// </summary>
        private bool AreaIncludePoint(Vector3 pos)
        {
            return data.bounds.Contains(pos);
        }

        [Serializable]
        public class ViewBoxAreaData
        {

        }
    }
}
