// Stand-in for Unity's Material, Shader, Texture, Texture2D, RenderTexture and Sprite: properties and pixels kept in memory, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
	}

	// A material's properties are those set on it (or on the material it was copied from).
	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { name = source.name; shader = source.shader; props = new Dictionary<string, object>(source.props); }

		public bool HasProperty(string name) { return props.ContainsKey(name); }
		public void SetColor(string name, Color value) { props[name] = value; }
		public void SetTexture(string name, Texture value) { props[name] = value; }
		public Texture GetTexture(string name) { return props.TryGetValue(name, out var v) ? v as Texture : null; }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width; this.height = height;
			pixels = new Color32[width * height];
		}
		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
	}

	// A blank placeholder sprite over a texture region.
	public sealed class Sprite : Object
	{
	}
}
