/*
 * Steers a ship around obstacles by sphere-casting from its position. Activate stores the goal
 * direction and the left and right vectors, then starts or resumes a task running Calc. Every 0.33
 * s, Calc probes ahead and, when blocked, also probes both diagonals and both sides. It then picks
 * NextDirection and reports through onResult whether the ship can move, whether the straight way
 * is blocked, and the point to head for. Deactivate pauses the task and reports a stop, and
 * Destory stops it.
 */
using System;
using System.Collections;
using DG.Tweening;
using Gamemaker.Misc;
using UnityEngine;

namespace Battleships.Ships
{
	public class Steer : IDisposable
	{
		[Serializable]
		public class SteerData
		{
			public float velocity;
			/// <summary>
			/// Multiplier on sizeZBody for probe length; e.g. sizeZBody 1 and contactObstacle 1
			/// give a forward probe of 1, 2.2 while detouring, and diagonals of 1.4.
			/// </summary>
			public float contactObstacle = 1;
			public float sizeZBody = 1;
			/// <summary>
			/// Width of the body; the base cast uses half of it as the sphere radius.
			/// </summary>
			public float sizeXBody = 0.4f;
		}

		protected SteerData data;
		protected TaskManager.Task task;
		protected Transform Transform { get; }
		protected Vector3 TargetDirection;
		protected Vector3 left;
		protected Vector3 right;
		public bool CanMove { get; private set; }
		public bool IsDontMoveForward { get; private set; }
		public Vector3 NextDirection { get; private set; }

		/// <summary>
		/// Receives canMove, forward-blocked, and the world point to head for.
		/// </summary>
		public Action<bool, bool, Vector3> onResult;
		private WaitForSeconds waitCalc = new WaitForSeconds(0.33f);
		protected Ray ray;
		protected RaycastHit hit;

		public Steer(GameObject model, SteerData data)
		{
			Transform = model.GetComponent<Transform>();
			this.data = data;
			NextDirection = Transform.forward;
		}

		/// <summary>
		///Clear memory
		/// </summary>
		public virtual void Dispose()
		{
			task = null;
			onResult = null;
			data = null;
			waitCalc = null;
		}

		public virtual void Destory()
		{
			task?.Stop();
		}

		#region Public

		/// <summary>
		/// Calling again only updates the directions that the running Calc reads on its next tick;
		/// no second task is made while one exists.
		/// </summary>
		public void Activate(Vector3 toTarget, Vector3 left, Vector3 right)
		{
			TargetDirection = toTarget;
			this.left = left;
			this.right = right;
			if (task == null)
			{
				task = new TaskManager.Task(Calc(), true);
			}
			else { if (task.Paused) task.Unpause(); }
		}

		/// <summary>
		/// Reports a stop with the point one NextDirection step ahead, or Vector3.one once the
		/// transform is gone.
		/// </summary>
		public void Deactivate()
		{
			task?.Pause();
			Vector3 _pos = Vector3.one;
			if (Transform != null)
			{
				_pos = Transform.position + NextDirection;
			}
			onResult?.Invoke(false, IsDontMoveForward, _pos);
		}

		/// <summary>
		/// Get who contacted
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public virtual System.Object ContactObstacle(Vector3 point)
		{
			// point is an offset from the ship, not a world position: the ray starts at the ship,
			// the cast length is point's magnitude, and the hit collider or null is returned.
			ray = new Ray(Transform.position, point);

			if (Physics.SphereCast(ray, data.sizeXBody * 0.5f, out hit, point.magnitude))
			{
				return (hit.collider);
			}

			return null;
		}

		public bool TheObstacleBlockMyForwardWay(System.Object entity)
		{
			// Like Calc, this passes the offset from the ship as the direction to ContactObstacle.
			Vector3 _dir = TargetDirection.normalized * (data.sizeZBody * data.contactObstacle);
			// True only when ContactObstacle returns the same object that was passed in as entity.
			return (entity == ContactObstacle(_dir));
		}

		#endregion Public

		#region Private

		private IEnumerator Calc()
		{
			Vector3 forward = TargetDirection.normalized;
			Vector3 middleLeftVec = (forward + left).normalized;
			while (true)
			{
				forward = TargetDirection.normalized;
				middleLeftVec = (forward + left).normalized;
				// While detouring, the forward probe is 2.2 times longer, so the ship returns to
				// the goal direction only once the way is clear further out.
				Vector3 _pointForward = NextDirection == forward ? forward * (data.sizeZBody * data.contactObstacle) : (forward * (data.sizeZBody * data.contactObstacle)) * 2.2f;
				var forwardObstacle = ContactObstacle(_pointForward);
				// Reset on every tick; the branches below may set it back to false.
				CanMove = true;
				if (forwardObstacle != null)
				{
					IsDontMoveForward = true;
					Vector3 _pointForwardLeft = middleLeftVec * (data.sizeZBody * (data.contactObstacle + 0.4f)); // top left
					var leftForwardObstacle = ContactObstacle(_pointForwardLeft);
					Vector3 middleRightVec = (forward + right).normalized;
					Vector3 _pointForwardRight = (middleRightVec * (data.sizeZBody * (data.contactObstacle + 0.4f)));// top right
					var rightForwardObstacle = ContactObstacle(_pointForwardRight);
					Vector3 _pointLeft = (left.normalized);
					var leftObstacle = ContactObstacle(_pointLeft); //side left
					Vector3 _pointRight = (right.normalized); //side right
					var rightObstacle = ContactObstacle(_pointRight);
					// Left wins when both its diagonal and side are free, then right; when all
					// four probes hit, the ship stops, and the remaining mixed cases pick right or
					// left as written.
					string bestDirection = "none";
					//left
					if (leftForwardObstacle == null && leftObstacle == null) { bestDirection = "left"; }
					//right
					else
					if (rightForwardObstacle == null && rightObstacle == null) { bestDirection = "right"; }
					//if everywhere ship
					else
					if (leftObstacle is Ship && !(rightObstacle is Ship)) { bestDirection = "right"; }
					else if (rightForwardObstacle is Ship && leftForwardObstacle != null && !(leftForwardObstacle is Ship) && rightObstacle == null) { bestDirection = "right"; }
					else if (rightForwardObstacle != null && leftForwardObstacle != null && rightObstacle != null && leftObstacle != null) { bestDirection = "none"; }
					else bestDirection = "left";
					if (bestDirection == "none") { CanMove = false; }
					else
					{
						// From a straight course the diagonal is preferred, then the pure side,
						// else the ship stops.
						if (NextDirection == forward)
						{
							if (bestDirection == "left")
							{
								if (leftForwardObstacle == null) { NextDirection = middleLeftVec; }
								else
								{
									if (leftObstacle == null) { NextDirection = left; }
									else
									{
										CanMove = false;
									}
								}
							}
							else
							{
								if (rightForwardObstacle == null) { NextDirection = middleRightVec; }
								else
								{
									if (rightObstacle == null) { NextDirection = right; }
									else
									{
										CanMove = false;
									}
								}
							}
						}
						else // если повод объезда присутствует
						{
							// Already detouring: the current choice is kept unless its own probe
							// is now blocked, in which case the next fallback is tried.
							if (NextDirection == middleLeftVec.normalized && leftForwardObstacle != null)
							{
								if (leftObstacle == null) { NextDirection = left; }
								else
								{
									CanMove = false;
								}
							}
							else
							{
								if (NextDirection == left && leftObstacle != null)
								{
									if (!(leftObstacle is Ship) && forwardObstacle as Ship == null)
									{
										CanMove = true;
										NextDirection = right;
									}
									else
									{
										CanMove = false;
									}
								}
								if (NextDirection == middleRightVec && rightForwardObstacle != null)
								{
									if (rightObstacle == null) { CanMove = true; NextDirection = right; }
									else
									{
										if (leftForwardObstacle == null) { CanMove = true; NextDirection = middleLeftVec; }
										else
										{
											if (leftObstacle == null) { CanMove = true; NextDirection = left; }
											else
											{
												CanMove = false;
											}
										}
									}
								}
								else
								{
									if (NextDirection == right && rightObstacle != null)
									{

										if (rightObstacle as Ship == null) { CanMove = true; NextDirection = left; }
										else
										{
											if (forwardObstacle as Ship == null) { CanMove = true; NextDirection = forward; }
											else
											{
												CanMove = false;
											}
										}
									}
								}
							}
						}
					}
				}
				else
				{
					// Once the way ahead is clear, the goal direction is restored.
					if (NextDirection != forward) { NextDirection = forward; }
					IsDontMoveForward = false;
				}
				// The target is one unit along NextDirection, nudged 0.001 toward the goal; e.g.
				// ship at origin, NextDirection (-1,0,0), forward (0,0,1) gives (-1,0,0.001).
				onResult?.Invoke(CanMove, IsDontMoveForward, Transform.position + (NextDirection + forward * 0.001f));

				yield return waitCalc;
			}

		}

		#endregion Private
	}
}
