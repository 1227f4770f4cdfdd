// Stand-in for Unity's UnityEngine.RectTransform: a Transform with a rectangle placed by anchors, pivot, anchoredPosition and sizeDelta.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

		Vector2 ParentSize { get { return parent is RectTransform p ? p.rect.size : Vector2.zero; } }

		// The pivot's offset from the anchor reference point in the parent's rectangle.
		Vector2 AnchorPoint
		{
			get
			{
				if (!(parent is RectTransform p)) return Vector2.zero;
				Rect r = p.rect;
				return new Vector2(r.xMin + r.width * Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x), r.yMin + r.height * Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y));
			}
		}
		public Vector2 anchoredPosition
		{
			get { return (Vector2)localPosition - AnchorPoint; }
			set { Vector2 a = AnchorPoint + value; localPosition = new Vector3(a.x, a.y, localPosition.z); }
		}
		public Rect rect
		{
			get
			{
				Vector2 size = sizeDelta + Vector2.Scale(ParentSize, anchorMax - anchorMin);
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}
	}
}
