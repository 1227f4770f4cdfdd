using UnityEngine;

namespace Gamemaker.Misc
{
	public class PartObject : MonoBehaviour
	{
		/// <summary>
		/// The entity (ship, building, cannon) this part belongs to.
		/// </summary>
		public object Owner { get; set; }

		public Transform Transform => transform;
	}
}
