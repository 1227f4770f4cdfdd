// The studio's Gamemaker: names the surface of a model (wood, stone, water...) for the effects of hits on it.
using UnityEngine;

namespace Gamemaker.Misc
{
	public class MaterialObject : MonoBehaviour
	{
		public string nameSurface;
	}
}
