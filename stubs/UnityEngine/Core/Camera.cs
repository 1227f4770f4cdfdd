// Stand-in for Unity's UnityEngine.Camera (a simple real perspective/orthographic projection onto the Screen size) and Gizmos (draws nothing).
using System.Linq;

namespace UnityEngine
{

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public RenderTexture targetTexture { get; set; }
		/// <summary>
		/// Always the screen's size; Unity uses the target texture's size when one is set, and the
		/// camera's viewport rect.
		/// </summary>
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		// The first enabled camera tagged "MainCamera".
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }
		/// <summary>
		/// Changes only through SetupCurrent here; Unity sets it to the camera it is rendering with
		/// during its render callbacks.
		/// </summary>
		public static Camera current { get; private set; }
		public static void SetupCurrent(Camera cur) { current = cur; }

		// Half the view's height and width at one unit in front of the camera (or in all for orthographic).
		Vector2 HalfExtent(float z)
		{
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfExtent(local.z);
			return new Vector3(local.x / half.x * 0.5f + 0.5f, local.y / half.y * 0.5f + 0.5f, local.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfExtent(position.z);
			return transform.position + transform.rotation * new Vector3((position.x * 2f - 1f) * half.x, (position.y * 2f - 1f) * half.y, position.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Ray ViewportPointToRay(Vector3 p)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(near, orthographic ? transform.forward : near - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
	}

	public static class Gizmos
	{
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
