// Stand-in for Unity's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, LineRenderer) and MeshFilter: state only, nothing drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		bool instanced;
		public bool enabled = true;

		public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { mats = new[] { value }; instanced = false; } }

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
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];
		public void SetPositions(Vector3[] positions) { points = (Vector3[])positions.Clone(); }
	}

	public sealed class MeshFilter : Component
	{
	}
}
