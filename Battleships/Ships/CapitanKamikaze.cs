/*
 * Drives a ship that closes in on enemies and halts its engine once any enemy ship is within
 * detonation range. Activate records the ship's own side and starts CheckCanAttack as a
 * TaskManager task. That coroutine fires the start-engine callback, then each frame measures the
 * distance to every other-side ship found by ObjectCollect. While one is within five detonation
 * distances, it reports a closeness value through onDetectEnemy. When one is inside the detonation
 * distance, it fires the stop-engine callback and ends. Destroy and Deactivate stop the task, and
 * Dispose clears the references.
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
    public class CapitanKamikaze:IDisposable
    {
		[Serializable]
		public class CapitanKamikazeData
        {
			public float distanceLook;
			public float distanceDetonation;
			public LayerMask ignoreLayer;
		}

        private Transform tr;
        private TaskManager.Task lookEnemy;

        private Side side;
		private CapitanKamikazeData data;


		public System.Action<float> onDetectEnemy;

		private event System.Action onStartEngine;
		private event System.Action onStopEngine;

		public CapitanKamikaze(GameObject model, CapitanKamikazeData data, System.Action onStartEngine, System.Action onStopEngine)
		{
			tr = model.GetComponent<Transform>();
			this.onStartEngine = onStartEngine;
			this.onStopEngine = onStopEngine;

			this.data = data;
		}

		public void Dispose()
		{
			tr = null;
			onStartEngine = null;
			onStopEngine = null;
			data = null;
		}

		public void Destroy()
		{
			lookEnemy?.Stop();
		}

		public void Activate(Side side)
		{
			this.side = side;

			lookEnemy?.Stop();
			// Stopping the previous task first means a second Activate cannot leave two scans
			// running.
			lookEnemy = new TaskManager.Task(CheckCanAttack());
		}

		public void Deactivate()
		{
			lookEnemy?.Stop();
		}

        public IEnumerator CheckCanAttack()
        {
			onStartEngine?.Invoke();

			while (true)
			{
				// The detection radius is five detonation radii, so a detonation distance of 2
				// gives 10.
				float distanceDetect = data.distanceDetonation*5f;
				List<object> enemies = ObjectCollect.Gets(x => x is IShip && (x as ISide).Side != side);
				List<float> distances = enemies.ConvertAll(x => Vector3.Distance (((ITransform)x).Transform.position, tr.position));
				
				// FindIndex takes the first enemy in collection order that is inside the radius,
				// not the nearest one.
				int detect = distances.FindIndex(x => x < distanceDetect);
				int detonation = distances.FindIndex(x => x < data.distanceDetonation);
				if (detect > -1) 
				{
					// With detonation 2 and a distance of 6 this reports (10 - 6 + 2) / 10 = 0.6;
					// the value reaches 1 at detonation distance and is 0.2 at the edge of
					// detection.
					onDetectEnemy?.Invoke((distanceDetect-distances[detect]+data.distanceDetonation)/distanceDetect);
				}
				if (detonation > -1)
				{
					onStopEngine?.Invoke();
					yield break;
				}

				yield return null;
			}
        }

		bool IsEnemy(Vector3 pos, Vector3 dir)
		{
			PartObject obj = ViewRayArea.GetLook<PartObject> (pos, dir, data.distanceLook, ~data.ignoreLayer.value);
			if (obj != null && obj.Owner != null && (obj.Owner as ISide)?.Side != side) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Stop when the rear trace hits, or when only the middle trace hits while the rear and
		/// front both miss.
		/// </summary>
		bool IsStop (bool trace1B, bool trace2F, bool trace3M)
		{
			if ((!trace1B && !trace2F) && trace3M ) {
				return true;
			} else if (trace1B) {
				return true;
			}

			return false;
		}


	}
}
