/*
 * Tags a GameObject with the name of its surface material.
 */
using UnityEngine;

namespace Gamemaker.Misc
{
	public class MaterialObject : MonoBehaviour
	{
		public string nameSurface;
	}
}
