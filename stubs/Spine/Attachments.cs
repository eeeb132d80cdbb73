// Stand-in for the Spine runtime (spine-csharp): slot attachments (region and mesh) as plain data.
namespace Spine
{
	public abstract class Attachment
	{
		public string Name { get; private set; }

		protected Attachment(string name)
		{
			Name = name;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>A textured quad.</summary>
	public class RegionAttachment : Attachment
	{
		public object RendererObject { get; set; }
		public string Path { get; set; }
		public float X { get; set; }
		public float Y { get; set; }
		public float Rotation { get; set; }
		public float ScaleX { get; set; }
		public float ScaleY { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }
		/// <summary>Corner offsets of the quad (4 x,y pairs).</summary>
		public float[] offset = new float[8];
		/// <summary>Texture coordinates of the corners (4 u,v pairs), set by SetUVs.</summary>
		public float[] UVs = new float[8];

		public RegionAttachment(string name) : base(name)
		{
			ScaleX = 1;
			ScaleY = 1;
		}

		/// <summary>
		/// Maps the quad onto the texture area from (u, v) to (u2, v2). Corners are stored bottom-left,
		/// top-left, top-right, bottom-right; a rotated region is turned a quarter.
		/// </summary>
		public void SetUVs(float u, float v, float u2, float v2, bool rotate)
		{
			float[] corners = rotate
				? new float[] { u2, v2, u, v2, u, v, u2, v }
				: new float[] { u, v2, u, v, u2, v, u2, v2 };
			corners.CopyTo(UVs, 0);
		}
	}

	/// <summary>An attachment whose vertices may be weighted to bones.</summary>
	public abstract class VertexAttachment : Attachment
	{
		public int[] Bones { get; set; }
		public float[] Vertices { get; set; }
		public int WorldVerticesLength { get; set; }

		protected VertexAttachment(string name) : base(name)
		{
		}
	}

	/// <summary>A textured mesh.</summary>
	public class MeshAttachment : VertexAttachment
	{
		public object RendererObject { get; set; }
		public string Path { get; set; }
		public int[] Triangles { get; set; }
		public int[] Edges { get; set; }
		public int HullLength { get; set; }
		public bool RegionRotate { get; set; }
		public float RegionU { get; set; }
		public float RegionV { get; set; }
		public float RegionU2 { get; set; }
		public float RegionV2 { get; set; }
		/// <summary>Vertex texture coordinates within the region (0..1, u,v pairs).</summary>
		public float[] RegionUVs { get; set; }
		/// <summary>Vertex texture coordinates on the page, made by UpdateUVs.</summary>
		public float[] UVs { get; set; }

		public MeshAttachment(string name) : base(name)
		{
		}

		/// <summary>Maps RegionUVs into the region's area of the page (a quarter turn when RegionRotate).</summary>
		public void UpdateUVs()
		{
			float[] regionUVs = RegionUVs ?? new float[0];
			float width = RegionU2 - RegionU, height = RegionV2 - RegionV;
			UVs = new float[regionUVs.Length];
			for (int i = 0; i + 1 < regionUVs.Length; i += 2)
			{
				float x = regionUVs[i], y = regionUVs[i + 1];
				if (RegionRotate)
				{
					UVs[i] = RegionU + y * width;
					UVs[i + 1] = RegionV + (1 - x) * height;
				}
				else
				{
					UVs[i] = RegionU + x * width;
					UVs[i + 1] = RegionV + y * height;
				}
			}
		}
	}
}
