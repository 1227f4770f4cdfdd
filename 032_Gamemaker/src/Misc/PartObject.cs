// The studio's Gamemaker: a collider part of an entity's model that sights look for, tagged by its kind and pointing back to its owner.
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
