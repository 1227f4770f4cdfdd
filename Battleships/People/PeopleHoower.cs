/*
 * Pulls sub-people renders toward a fixed screen point and reports their amount on arrival. While
 * active it listens to ObjectCollect registrations and takes sub-people whose Kind and Side match.
 * Each one gets a coroutine Task that moves it over a random duration. When a task finishes, it
 * leaves the list, onHooweredPeople receives the sub's amount and side, and the sub is released to
 * its pool or destroyed. Deactivate pauses moves in flight, Activate resumes them and Destroy
 * stops them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Gamemaker.Misc;
using TaskManager;
using Helpers;
using UISystem;

namespace Battleships.People
{
	public class PeopleHoower : IDisposable
	{
		public Action<float, Modes.Side> onHooweredPeople;

		Transform counterMagnit;
		Vector3 magnitPosScreen;


		public Modes.Side Side { get; set; }

		PeopleHoowerData data;

		List<Task> tweens = new List<Task>();
		public PeopleHoower(PeopleHoowerData data)
		{
			this.data = Copier.Clone(data);
			if (this.data.side == Modes.Side.Second)
			{
				//change (0 in top in screan) to 0 in bottom in screen
				this.data.positionRelativelyCamera.Set(this.data.positionRelativelyCamera.x,
				UnityEngine.Camera.main.pixelHeight - this.data.positionRelativelyCamera.y,
				this.data.positionRelativelyCamera.z);
			}
			Vector3 magnit_pos = UnityEngine.Camera.main.ViewportToWorldPoint(
							new Vector3(this.data.positionRelativelyCamera.x,
							this.data.positionRelativelyCamera.y,
							this.data.positionRelativelyCamera.z));
			// The magnet object is named after the side and parented to the main camera, keeping
			// its world position, so it moves with the camera.
			counterMagnit = new GameObject("CounterMagnit" + data.side).GetComponent<Transform>();
			counterMagnit.position = magnit_pos;
			counterMagnit.SetParent(UnityEngine.Camera.main.gameObject.GetComponent<Transform>());
			SetupMagnit(counterMagnit);
			Side = data.side;
		}
		public PeopleHoower(PeopleHoowerData data, RectTransform tr)
		{
			this.data = Copier.Clone(data);
			// The rect's screen-space center divided by the canvas scale factor gives canvas
			// units: a center of (960, 540) at scale 2 gives (480, 270).
			magnitPosScreen = CanvasUtility.RectTransformToScreenSpace(tr).center
				/ CanvasUtility.Get("Canvas").scaleFactor;
			Side = data.side;
		}
		public PeopleHoower(PeopleHoowerData data, Transform tr)
		{
			this.data = Copier.Clone(data);
			SetupMagnit(tr);
			Side = data.side;
		}

		public void Dispose()
		{
			onHooweredPeople = null;
			counterMagnit = null;
			tweens = null;
			data = null;
		}
		public void Destroy()
		{
			Deactivate();
			tweens.ForEach(x => x.Stop());
			tweens.Clear();
		}

		public void Activate()
		{
			ObjectCollect.onRegistry += AddPeople;
			tweens.ForEach(x => x.Unpause());
		}
		public void SetupMagnit(Transform magnit)
		{
			counterMagnit = magnit;
			magnitPosScreen = UnityEngine.Camera.main.WorldToScreenPoint(magnit.position) /
				CanvasUtility.Get("Canvas").scaleFactor;
		}
		public void Deactivate()
		{
			ObjectCollect.onRegistry -= AddPeople;
			tweens.ForEach(x => x.Pause());
		}
		public void AddPeople(PeopleResourceRender.SubPeopleResourceRender sub, Action onFinishHoover)
		{

			// The random value between speedMin and speedMax is used as the move's duration, so
			// larger values give slower moves.
			Task task = new Task(MoveSubPeople(sub.Transform, magnitPosScreen, UnityEngine.Random.Range(data.speedMin, data.speedMax)),
				 true);
			tweens.Add(task);
			// Finishing removes the task, so Pause, Unpause and Stop only reach moves still
			// running.
			task.Finished += (manual) =>
			{
				tweens.Remove(task);
				onHooweredPeople?.Invoke(sub.Amount, sub.Side);
				if (sub.IsPooling)
				{
					sub.Release();
				}
				else
				{
					sub.Destroy();
				}

			};
		}

		private void AddPeople(object obj)
		{

			var sub = obj as PeopleResourceRender.SubPeopleResourceRender;
			if (sub != null)
				if (sub.Kind == data.kindSubPeople && sub.Side == Side)
				{
					AddPeople(sub, () => { });
				}
		}
		public IEnumerator MoveSubPeople(Transform tr, Transform target, float time)
		{
			var pos = tr.position;
			var srcTime = time;
			// The loop ends once 99% of the duration has passed, so the final position is the last
			// lerp step: a 1-second move at deltaTime 0.02 takes about 50 frames.
			time = 0.001f;
			while (time / srcTime < 0.99f)
			{
				time += Time.deltaTime;
				// A destroyed transform is skipped, but the loop keeps running until its time is
				// up.
				if (tr != null)
				{
					// The target's position is read every frame, so a moving target is followed.
					tr.position = Vector3.Lerp(pos, target.position, time / srcTime);
				}
				yield return null;

			}
		}

		public IEnumerator MoveSubPeople(RectTransform tr, Vector3 target, float time)
		{
			var pos = tr.anchoredPosition;
			(tr as Transform).localRotation = Quaternion.LookRotation(tr.anchoredPosition - new Vector2(target.x, target.y));
			var srcTime = time;
			time = 0.001f;

			while (time / srcTime < 0.99f)
			{
				time += Time.deltaTime;
				if (tr != null)
					tr.anchoredPosition = Vector3.Lerp(pos, target, time / srcTime);
				yield return null;

			}
		}

		[Serializable]
		public class PeopleHoowerData
		{
			/// <summary>
			/// The side is hidden in the inspector because code sets it, as PeopleCounter does.
			/// </summary>
			[HideInInspector]
			public Modes.Side side;
			public string kindSubPeople = "fromBuilding";
			public float speedMin;
			public float speedMax;
			public Vector3 positionRelativelyCamera;
		}
	}
}
