// Stand-in for Unity's Canvas: its settings are kept, nothing is drawn.
namespace UnityEngine
{

	public sealed class Canvas : Behaviour
	{
		public float scaleFactor = 1f;
	}
}
