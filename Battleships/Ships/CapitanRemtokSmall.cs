/*
 * Watches ahead of a small ship for any part object and stops the engine once one is seen.
 * Activate records the side and starts CheckObstacle on a TaskManager task. The coroutine fires
 * the start-engine callback, then every 0.3 seconds casts two forward rays, offset left and right
 * by radiusBoundShip. The first hit is passed to onDetectTarget, the stop-engine callback fires,
 * and the scan ends, so the scan does not resume until Activate runs again.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;
using Battleships;
using Battleships.Modes;
using Battleships.Cannons;
using Gamemaker.Misc;
using UnityEngine.EventSystems;

namespace Battleships.Ships
{
    public class CapitanRemtoksmall
    {
		[Serializable]
		public class CapitanRemtoksmallData
        {
			public float distanceLook;
            public float radiusBoundShip = 0.6f;

            public LayerMask ignoreLayer;
		}

        private Transform tr;
        private TaskManager.Task lookingTarget;

        private Side side;
		private CapitanRemtoksmallData data;

        /// <summary>
        /// Created once and reused on every loop pass, which gives a 0.3-second gap between scans.
        /// </summary>
        private WaitForSeconds intervalCheckObstacle = new WaitForSeconds(0.3f);

        public Action<object> onDetectTarget;

        private event System.Action onStartEngine;
		private event System.Action onStopEngine;

		public CapitanRemtoksmall(GameObject model, CapitanRemtoksmallData data, System.Action onStartEngine, System.Action onStopEngine)
		{
			tr = model.GetComponent<Transform>();
			this.onStartEngine = onStartEngine;
			this.onStopEngine = onStopEngine;

			this.data = data;
		}

		public void Activate(Side side)
		{
			this.side = side;

			// Stops any running scan so repeated Activate calls never run two at once.
			lookingTarget?.Stop();
			lookingTarget = new TaskManager.Task(CheckObstacle());
		}

		public void Deactivate()
		{
			lookingTarget?.Stop();
		}

        public IEnumerator CheckObstacle()
        {
            onStartEngine?.Invoke();
            while(true)
            {
                // -tr.right points to the ship's left, so this ray starts radiusBoundShip (0.6 by
                // default) left of center; the next ray subtracts the same offset and starts on
                // the right.
                object lookTarget = Target(tr.position + (-tr.right) * data.radiusBoundShip, tr.forward);
                if(lookTarget != null)
                {
                    // The hit is reported first, then the engine is stopped and the coroutine
                    // ends.
                    onDetectTarget?.Invoke(lookTarget);
                    onStopEngine?.Invoke();
                    yield break;
                }

                lookTarget = Target(tr.position - (-tr.right) * data.radiusBoundShip, tr.forward);
                if(lookTarget != null)
                {
                    onDetectTarget?.Invoke(lookTarget);
                    onStopEngine?.Invoke();
                    yield break;
                }

                yield return intervalCheckObstacle;
            }
        }

        /// <summary>
        /// Returns the PartObject seen along the ray within distanceLook, cast past the layers in
        /// ignoreLayer, whatever its side; the caller treats null as no hit.
        /// </summary>
        object Target(Vector3 pos, Vector3 dir)
		{
			PartObject obj = ViewRayArea.GetLook<PartObject> (pos, dir, data.distanceLook, ~data.ignoreLayer.value);
			return obj;
		}
    }
}
