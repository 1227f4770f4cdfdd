using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Helpers
{
	public static class HierarchyHelpers
	{
		/// <summary>
		/// The root and all objects under it; inactive ones only when includeInactive is set.
		/// </summary>
		public static List<GameObject> GetAllGameObjects(GameObject root, bool includeInactive = false)
		{
			return root.GetComponentsInChildren<Transform>(includeInactive).Select(x => x.gameObject).ToList();
		}

		/// <summary>
		/// The first object named name at or under root (only root's children when not recursive), or null.
		/// </summary>
		public static GameObject FindGameObject(GameObject root, string name, bool includeInactive = false, bool recursive = true)
		{
			IEnumerable<GameObject> objects = recursive
				? GetAllGameObjects(root, includeInactive)
				: root.transform.Cast<Transform>().Select(x => x.gameObject).Where(x => includeInactive || x.activeInHierarchy);
			return objects.FirstOrDefault(x => x.name == name);
		}

		/// <summary>
		/// Puts transform under parent with its local position, rotation and scale kept, so it sits at the same offset from the new parent.
		/// </summary>
		public static void SetParentRelative(Transform transform, Transform parent)
		{
			transform.SetParent(parent, false);
		}
	}
}
