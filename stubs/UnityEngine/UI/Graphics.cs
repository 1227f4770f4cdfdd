// Stand-in for Unity's UnityEngine.UI graphics (Graphic, Text, Image, RawImage): they keep their state and draw nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public virtual Material material { get; set; }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable = true;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
		public int fontSize = 14;
		public TextAnchor alignment;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite;
		public Sprite overrideSprite { get { return overrideField != null ? overrideField : sprite; } set { overrideField = value; } }
		Sprite overrideField;
		public Type type;
		public FillMethod fillMethod = FillMethod.Radial360;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
		float fill = 1f;
		public bool preserveAspect;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}
}
