/*
 * Models a pooled disaster projectile. Activate places and shows its render, and MoveTo tweens it
 * toward a target. On arrival, Landing builds a DisasterAttack and passes it to every
 * ReceiveDisaster found on colliders within 0.1 units. The disaster then either hands itself back
 * through onRelease or destroys itself. Deactivate only hides the render.
 */
using System;
using DG.Tweening;
using Gamemaker.Patterns.Pool;
using Battleships.Modes;
using UnityEngine;
using System.Linq;

namespace Battleships.Disasters
{
	public class Disaster: IPoolObject
	{
		[Serializable]
		public class DisasterData
		{
			public float speed;
			public float damage;
		}

		private DisasterData data;
		private DisasterRender render;
		private Side side;
		public event Action onRelease;
		
		public Disaster(DisasterRender render, DisasterData data, Side side)
		{
			this.render = render;
			this.data = data;
			this.side = side;
		}

		public void Destroy()
		{
			render.Destroy();
		}

		public void Activate(Vector3 pos)
		{
			render.Transform.position = pos;
			render.Show();
		}

		public void Deactivate()
		{
			render.Hide();
		}

		public void MoveTo(Vector3 targetPos, Action onFinish)
		{
			// data.speed is passed as the DOTween duration in seconds, so a larger value makes the
			// flight slower.
			var tween = render.Transform.DOMove(targetPos, data.speed);
			render.Transform.LookAt(targetPos);
			// Damage is applied before the landing effect plays and before the caller's onFinish
			// runs.
			tween.OnComplete(() => {
				Landing(targetPos);
				render.Landing(targetPos);
				onFinish?.Invoke();
			});
		}

		private void Landing(Vector3 targetPos)
		{
			var attack = new DisasterAttack() {
				amountDamage = this.data.damage,
				landing = targetPos,
				side = this.side
			};

			// The sphere is centred on the render's current position, which equals targetPos once
			// the tween has completed.
			var receiverDisasters = Physics.OverlapSphere(this.render.Transform.position, 0.1f);
			if (receiverDisasters.Length == 1) {
				receiverDisasters[0].GetComponent<ReceiveDisaster>()?.onAttack?.Invoke(attack);
			} else {
				receiverDisasters.ToList().ForEach(x => {
					var r = x.GetComponent<ReceiveDisaster>();
					r?.onAttack?.Invoke(attack);
				});
			}

			// With no release listener the disaster destroys its render; otherwise the listener
			// decides what happens to it.
			if (onRelease == null) {
				Destroy();
			} else {
				onRelease?.Invoke();
			}
		}

		public void SetParent(UnityEngine.Transform parent)
		{
			throw new NotSupportedException();
		}
	}

	public class DisasterAttack
	{
		public Vector3 landing;
		public Side side;
		public float amountDamage;
	}

	public class ReceiveDisaster: MonoBehaviour
	{
		public Action<DisasterAttack> onAttack;
	}
}
