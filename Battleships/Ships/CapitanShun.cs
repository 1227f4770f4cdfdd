/*
 * Controls a ship's engine from two coroutines run as TaskManager tasks. IsAboardAttack casts
 * sideways rays from the rear, front and middle of the hull, first to the right and then to the
 * left. When IsStop's rule matches it stops the engine, and otherwise it starts it, switching only
 * on change through isStart. ViewEnemyBeach waits four seconds, then looks ahead every 0.2 seconds
 * for a part tagged colonywall. Seeing one sets viewbeach, stops the engine and keeps the side
 * scan from switching the engine again. Activate resets viewbeach and restarts both tasks,
 * Deactivate stops them, and subclasses may override either coroutine or the checks.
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
	public class CapitanShun
	{
		[Serializable]
		public class CapitanShunData
		{
			public float distanceLook;
			public float sizeZShip;

			public LayerMask ignoreLayer;
		}

		private Transform tr;
		private TaskManager.Task lookEnemySideBort;
		private TaskManager.Task taskViewBaza;

		private Side side;
		private CapitanShunData data;

		WaitForSeconds intervalViewENemyBeach = new WaitForSeconds (0.2f);
		private bool viewbeach;

		private event Action onStartEngine;
		private event Action onStopEngine;

		public CapitanShun(GameObject model, CapitanShunData data, Action onStartEngine, Action onStopEngine)
		{
			tr = model.GetComponent<Transform>();
			this.onStartEngine = onStartEngine;
			this.onStopEngine = onStopEngine;

			this.data = data;
		}

		/// <summary>
		/// Stops both tasks before dropping the references they read.
		/// </summary>
		public void Destroy()
		{
			tr = null;
			this.lookEnemySideBort?.Stop ();
			lookEnemySideBort = null;
			this.taskViewBaza?.Stop ();
			taskViewBaza = null;
			onStartEngine = null;
			onStopEngine = null;
			data = null;
			intervalViewENemyBeach = null;
		}

		public virtual void Activate(Side side, bool lookSide = true)
		{
			// Cleared before the tasks restart so the side scan may switch the engine again.
			viewbeach = false;
			this.side = side;
			lookEnemySideBort?.Stop();
			this.taskViewBaza?.Stop ();
			if (lookSide) {
				lookEnemySideBort = new TaskManager.Task (IsAboardAttack ());
			} else {
				// With no side scan running, nothing else would start the engine, so it starts
				// here; only the shore watch can then stop it.
				this.onStartEngine?.Invoke ();
			}
			taskViewBaza = new TaskManager.Task(this.ViewEnemyBeach());
		}

		public virtual  void Deactivate()
		{
			viewbeach = false;
			this.lookEnemySideBort?.Stop ();
			this.taskViewBaza?.Stop ();
		}

		public virtual IEnumerator ViewEnemyBeach()
		{
			yield return new WaitForSeconds(4.0f);
			while(true)
			{
				// Probes from the bow, sizeZShip ahead of center, at half of distanceLook; unlike
				// IsEnemy, this cast passes no layer mask.
				var obj = ViewRayArea.GetLook<PartObject>(tr.position + tr.forward*data.sizeZShip, tr.forward, data.distanceLook*0.5f);
				if(obj != null && obj.tag == "colonywall")
				{
					viewbeach = true;
					onStopEngine?.Invoke();
					yield break;
				}
				yield return intervalViewENemyBeach;
			}
		}

		public virtual IEnumerator IsAboardAttack()
		{
			// Tracks whether this coroutine last started the engine; it begins false, so a blocked
			// side on the first pass issues no stop.
			bool isStart = false;
			while (true) {
				if(tr==null)
				{
					yield break;
				}
				// Rear probe sits sizeZShip behind center, while the next probe's "position -
				// -forward" puts it at the bow.
				bool trace1 = IsEnemy (tr.position + -tr.forward * data.sizeZShip, tr.right);
				// Each cast takes its own frame, spreading the three rays over successive frames.
				yield return null;
				bool trace2 = IsEnemy (tr.position - -tr.forward * data.sizeZShip, tr.right);
				yield return null;
				bool trace3 = IsEnemy (tr.position, tr.right);

				// Right side blocked: stop the engine once, then wait 0.7 s before scanning again.
				if (IsStop (trace1, trace2, trace3)) {
					if (isStart && !viewbeach) {
						isStart = false;
						onStopEngine?.Invoke();
					}
					yield return new WaitForSeconds (0.7f);
				} else {
					// Another frame passes before the left scan, and Destroy may have cleared the
					// Transform in the meantime.
					yield return null;
					if(tr==null)
					{
						yield break;
					}
					trace1 = IsEnemy (tr.position + -tr.forward * data.sizeZShip, -tr.right);
					yield return null;
					trace2 = IsEnemy (tr.position - -tr.forward * data.sizeZShip, -tr.right);
					yield return null;
					trace3 = IsEnemy (tr.position, -tr.right);
					if (IsStop (trace1, trace2, trace3)) {
						if (isStart && !viewbeach) {
							isStart = false;
							onStopEngine?.Invoke();
						}
						yield return new WaitForSeconds (0.7f);
					} else {
						// Both sides clear: start the engine only on change and only if the shore
						// was not seen, then rescan after 0.5 s.
						if (!isStart && !viewbeach) {
							isStart = true;
							onStartEngine?.Invoke();
						}
						yield return new WaitForSeconds (0.5f);
					}
				}
			}
		}

		/// <summary>
		/// True when the ray, cast past ignoreLayer, reaches a part whose owner is on another side;
		/// an owner that is not an ISide also gives true, because the null-conditional yields null,
		/// which differs from side.
		/// </summary>
		protected virtual bool IsEnemy(Vector3 pos, Vector3 dir)
		{
			PartObject obj = ViewRayArea.GetLook<PartObject> (pos, dir, data.distanceLook, ~data.ignoreLayer.value);
			if (obj != null && obj.Owner != null && (obj.Owner as ISide)?.Side != side) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// With rear R, front F and middle M: stop when R hits, or when M hits while R and F both
		/// miss; a front-only hit, or front plus middle, keeps the engine running.
		/// </summary>
		protected virtual bool IsStop (bool trace1B, bool trace2F, bool trace3M)
		{
			if ((!trace1B && !trace2F) && trace3M ) {
				return true;

			}
			else if (trace1B) {
				return true;
			}

			return false;
		}
	}
}
