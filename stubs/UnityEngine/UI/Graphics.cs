// Stand-in for Unity's UnityEngine.UI graphics (Graphic, Text, Image): they keep their state and draw nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		Sprite overrideField;
		public Sprite overrideSprite { get { return overrideField != null ? overrideField : sprite; } set { overrideField = value; } }
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}
}
