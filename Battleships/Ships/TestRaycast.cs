/*
 * Start fires a flame once, from this object's position toward the point one unit along its
 * forward axis. Up is a per-frame coroutine that casts rays forward on the Default layer and logs
 * the hit count and the first hit's name.
 */
using UnityEngine;

#pragma warning disable 0649
#pragma warning disable 0168

namespace Battleships.Ships
{
	public class TestRaycast : MonoBehaviour
	{
		public float dist = 1.8f;

		public GameObject prefabFlame;
		public Battleships.Cannons.Flame.FlameData data;

		public void Start() {
			Battleships.Cannons.Flame flame = new Cannons.Flame (new Cannons.FlameRender (prefabFlame), data);
			flame.StartForce (transform.position, transform.position + transform.forward, 1f);
		}

		public System.Collections.IEnumerator Up() {
			while (true) {
				var pos = transform.position;
				var dir = transform.forward;
				RaycastHit hitInfo = new RaycastHit ();
				// расчет точки, до которой пускаются лучи
				Vector3 nextPoint = pos + dir * dist;
				// расчет вектора перемещения, который проходят лучи
				// новый вектор направления лучей
				Vector3 newDir = nextPoint - pos;
				// создание луча
				Ray ray = new Ray (pos, newDir);
				// результат попадания лучом
				Gamemaker.Misc.ReceiveImpact obstacleImpact = null;

				// RaycastAll returns hits in no guaranteed order, so obstacles[0] is any hit, not
				// necessarily the closest.
				var obstacles = Physics.RaycastAll (ray, dist, LayerMask.GetMask ("Default"));
				Debug.Log(obstacles.Length);
				if (obstacles.Length != 0)
					Debug.Log (obstacles[0].collider.gameObject.name);
				// Yielding null resumes the loop on the next frame; the loop ends only when the
				// coroutine is stopped.
				yield return null;
			}
		}
	}
}
