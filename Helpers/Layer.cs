/*
 * Sets a GameObject's layer and, when recursive is set, the layer of every descendant too, child
 * by child.
 */
using UnityEngine;

namespace Helpers
{
	public static class Layer
	{
		public static void Set(GameObject gameObject, int layer, bool recursive)
		{
			gameObject.layer = layer;
			if (recursive)
			{
				foreach (Transform child in gameObject.transform)
				{
					Set(child.gameObject, layer, true);
				}
			}
		}
	}
}
