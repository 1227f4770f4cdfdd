// Stand-in for Unity's Canvas, CanvasGroup and the UI's CanvasScaler/GraphicRaycaster: settings kept, nothing drawn.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
		public int sortingOrder;
		public bool overrideSorting;
		public float planeDistance = 100f;
		public float scaleFactor = 1f;
		public bool isRootCanvas { get { Transform p = transform.parent; return p == null || p.GetComponentInParent<Canvas>() == null; } }
		public Canvas rootCanvas { get { Canvas c = this; for (Transform p = transform.parent; p != null; p = p.parent) { var o = p.GetComponent<Canvas>(); if (o != null) c = o; } return c; } }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
	}
}

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public ScaleMode uiScaleMode;
		public Vector2 referenceResolution = new Vector2(800, 600);
		public float matchWidthOrHeight;
		public float scaleFactor = 1f;
	}

	public class GraphicRaycaster : UIBehaviour
	{
	}
}
