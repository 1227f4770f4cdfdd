// Stand-in for Unity's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, LineRenderer), MeshFilter/Mesh and Light: state only, nothing drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		bool instanced;
		bool on = true;
		public bool enabled { get { return on; } set { on = value; } }
		public bool isVisible { get { return on && gameObject.activeInHierarchy; } }
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { mats = new[] { value }; instanced = false; } }
		public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); instanced = false; } }

		// As in Unity, reading material(s) gives this renderer its own copies; a renderer without one gets a blank material.
		public Material material
		{
			get { if (mats.Length == 0) { mats = new[] { new Material((Shader)null) { name = "Default-Material" } }; instanced = true; } Instance(); return mats[0]; }
			set { sharedMaterial = value; instanced = true; }
		}
		public Material[] materials { get { Instance(); return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); instanced = true; } }

		void Instance()
		{
			if (instanced) return;
			instanced = true;
			for (int i = 0; i < mats.Length; i++)
				if (mats[i] != null) mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];
		public bool useWorldSpace = true;
		public float startWidth = 1f, endWidth = 1f;
		public int positionCount { get { return points.Length; } set { System.Array.Resize(ref points, value); } }
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		public Vector3 GetPosition(int index) { return points[index]; }
		public void SetPositions(Vector3[] positions) { points = (Vector3[])positions.Clone(); }
		public int GetPositions(Vector3[] positions) { points.CopyTo(positions, 0); return points.Length; }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public enum LightType { Spot, Directional, Point }

	public sealed class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f, range = 10f;
	}
}
