// Stand-in for the Unity assets the game loads: Texture/Texture2D, Material, AudioClip, AnimationClip (blank placeholders),
// TextAsset (a text file's text, as the language file).
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	// a blank picture: pixels are not kept
	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { m_Width = width; m_Height = height; this.format = format; }

		public TextureFormat format { get; private set; }
		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public Color GetPixel(int x, int y) { return Color.clear; }
		public Color[] GetPixels() { return new Color[m_Width * m_Height]; }
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}

	public class Material : Object
	{
		public Material() { }
		public Material(Material source) { if (source != null) { mainTexture = source.mainTexture; color = source.color; name = source.name; } }
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class AudioClip : Object
	{
		public float length { get; set; }
	}

	public sealed class TextAsset : Object
	{
		internal TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public sealed class AnimationClip : Object
	{
		// blank clips last no time: a played clip ends at once unless it loops
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}
}
