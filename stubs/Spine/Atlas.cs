// Stand-in for the Spine runtime (spine-csharp): texture atlas pages and regions.
namespace Spine
{
	public enum TextureWrap
	{
		MirroredRepeat,
		ClampToEdge,
		Repeat
	}

	/// <summary>One texture of an atlas; rendererObject is what the renderer draws it with (a material).</summary>
	public class AtlasPage
	{
		public string name;
		public int width, height;
		public TextureWrap uWrap, vWrap;
		public object rendererObject;
	}

	/// <summary>A rectangle of an atlas page.</summary>
	public class AtlasRegion
	{
		public AtlasPage page;
		public int width, height;
		public int originalWidth, originalHeight;
		public bool rotate;
	}
}
