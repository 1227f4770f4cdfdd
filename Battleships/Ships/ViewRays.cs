/*
 * Scans for ship parts along a set of rays once per second. Each pass casts the ray of every view
 * point and keeps hits on PartObject components whose tag is in the parts list. It records each
 * match in Objects and also reports it through the callback. Activate starts the looping task.
 * Deactivate and Destroy clear the results and stop the task.
 */
using System;
using TaskManager;
using Gamemaker;
using Gamemaker.Misc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battleships.Ships
{
    public class ViewRays
    {
        private ViewPoint[] viewPoints;
        private TaskManager.Task task;
        private Action<Resulthit> onResultHit;
        /// <summary>
        /// Tags of the parts that count as hits. Colliders whose PartObject tag is not listed are
        /// ignored.
        /// </summary>
        private List<string> parts;
        public List<Resulthit> Objects { get; private set; }

        public ViewRays(ViewPoint[] viewPoints, List<string> parts, Action<Resulthit> onResultHit)
        {
            Objects = new List<Resulthit>();
            this.viewPoints = viewPoints;
            this.onResultHit = onResultHit;
            this.parts = parts;
        }

        public void Destroy()
        {
            Objects.Clear();
            task?.Stop();
        }

        public void Activate()
        {
            task = new TaskManager.Task(Updater(),true);
        }

        public void Deactivate()
        {
            Objects.Clear();
            task?.Stop();
        }

        private IEnumerator Updater()
        {
            while (true)
            {
                // Clearing at the start of each pass means Objects holds only the latest scan.
                Objects.Clear();
                foreach (var viewPoint in viewPoints)
                {
                    if(viewPoint.point == null) continue;
                    // The cast reaches as far as the length of the view point's dir vector.
                    if (Physics.Raycast(viewPoint.Ray, out RaycastHit hit, viewPoint.dir.magnitude))
                    {
                        PartObject partObj = hit.collider.gameObject.GetComponent<PartObject>();
                        if (partObj != null && parts.Contains(partObj.tag))
                        {
                            var r = new Resulthit { hitInfo = hit, hitPart = partObj };
                            Objects.Add(r);
                            onResultHit?.Invoke(r);
                        }
                    }
                }
                // Waits one second between passes.
                yield return new WaitForSeconds(1f);
            }
        }
    }
}
