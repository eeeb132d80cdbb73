// Stand-in for a third-party Unity component (RenderTexturePainter): paints brush strokes into a render texture.
using UnityEngine;

/// <summary>
/// A canvas of canvasWidth x canvasHeight pixels over this transform at 100 pixels per unit, centred
/// on it. Strokes stamp a round brush along a path, only where maskTexture is opaque (no mask:
/// everywhere), in penColor, in the cycling paintColorful colours, or with sourceTexture's pixels.
/// The pixels are renderTexture's own (its stand-in's live pixel array).
/// </summary>
public class RenderTexturePainter : MonoBehaviour
{
	public enum PaintType
	{
		Single,
		Multicolor,
		Paint = Single,
		Colorful = Multicolor
	}

	private const float PixelsPerUnit = 100f;
	// Multicolour strokes move to the next colour after this many stamps.
	private const int StampsPerColor = 4;

	public PaintType paintType = PaintType.Single;
	public Color penColor = Color.white;
	public Color[] paintColorful;
	public Texture maskTexture;
	/// <summary> When set, strokes reveal this texture (scaled to the canvas) instead of a colour. </summary>
	public Texture sourceTexture;
	public int canvasWidth = 512;
	public int canvasHeight = 512;
	/// <summary> Brush diameter in canvas pixels. </summary>
	public float brushSize = 40f;

	[System.NonSerialized]
	public RenderTexture renderTexture;
	[System.NonSerialized]
	public bool isInited = false;

	private Color[] _pixels;
	private int _stampCount = 0;

	// Mask and source pixels at canvas size, read again when the texture changes.
	private Texture _cachedMask;
	private Color[] _maskPixels;
	private Texture _cachedSource;
	private Color[] _sourcePixels;

	void Start()
	{
		if (!isInited)
		{
			Init();
		}
	}

	void OnDestroy()
	{
		if (null != renderTexture)
		{
			Destroy(renderTexture);
		}
	}

	/// <summary>
	/// Creates the canvas on first use and leaves it empty.
	/// </summary>
	public void Init()
	{
		if (null == renderTexture)
		{
			renderTexture = new RenderTexture(canvasWidth, canvasHeight, 0);
			_pixels = renderTexture.pixels;
		}
		isInited = true;
		ClearCanvas();
	}

	public void ClearCanvas()
	{
		if (!isInited)
		{
			return;
		}
		for (int i = 0; i < _pixels.Length; i++)
		{
			_pixels[i] = Color.clear;
		}
	}

	/// <summary> Paints a stroke between two world points (the same point stamps once). </summary>
	public void PaintLine(Vector3 worldFrom, Vector3 worldTo)
	{
		Stroke(worldFrom, worldTo, false);
	}

	/// <summary> Erases a stroke between two world points. </summary>
	public void EraseLine(Vector3 worldFrom, Vector3 worldTo)
	{
		Stroke(worldFrom, worldTo, true);
	}

	/// <summary>
	/// Counts the canvas pixels inside the mask and how many of them hold paint.
	/// </summary>
	public void GetPaintedPixels(out int painted, out int total)
	{
		painted = 0;
		total = 0;
		if (!isInited)
		{
			return;
		}
		Color[] mask = GetMaskPixels();
		for (int i = 0; i < _pixels.Length; i++)
		{
			if (null != mask && mask[i].a < 0.5f)
			{
				continue;
			}
			total++;
			if (_pixels[i].a > 0.01f)
			{
				painted++;
			}
		}
	}

	private void Stroke(Vector3 worldFrom, Vector3 worldTo, bool isErase)
	{
		if (!isInited)
		{
			Init();
		}

		Vector2 from = WorldToCanvas(worldFrom);
		Vector2 to = WorldToCanvas(worldTo);
		float radius = Mathf.Max(1f, brushSize * 0.5f);
		// Stamps half a radius apart leave no gaps along the path.
		int steps = Mathf.CeilToInt(Vector2.Distance(from, to) / (radius * 0.5f));

		Color[] mask = GetMaskPixels();
		Color[] source = isErase ? null : GetSourcePixels();
		for (int i = 0; i <= steps; i++)
		{
			Vector2 center = steps == 0 ? from : Vector2.Lerp(from, to, (float)i / steps);
			Stamp(center, radius, isErase, mask, source);
		}
	}

	private void Stamp(Vector2 center, float radius, bool isErase, Color[] mask, Color[] source)
	{
		int xMin = Mathf.Max(0, Mathf.FloorToInt(center.x - radius));
		int xMax = Mathf.Min(canvasWidth - 1, Mathf.CeilToInt(center.x + radius));
		int yMin = Mathf.Max(0, Mathf.FloorToInt(center.y - radius));
		int yMax = Mathf.Min(canvasHeight - 1, Mathf.CeilToInt(center.y + radius));
		if (xMin > xMax || yMin > yMax)
		{
			return;
		}

		Color color = NextColor();
		float radiusSqr = radius * radius;
		for (int y = yMin; y <= yMax; y++)
		{
			for (int x = xMin; x <= xMax; x++)
			{
				float dx = x + 0.5f - center.x;
				float dy = y + 0.5f - center.y;
				int i = y * canvasWidth + x;
				if (dx * dx + dy * dy > radiusSqr || (null != mask && mask[i].a < 0.5f))
				{
					continue;
				}
				_pixels[i] = isErase ? Color.clear : (null != source ? source[i] : color);
			}
		}
	}

	private Color NextColor()
	{
		if (paintType != PaintType.Multicolor || null == paintColorful || paintColorful.Length == 0)
		{
			return penColor;
		}
		int index = (_stampCount++ / StampsPerColor) % paintColorful.Length;
		return paintColorful[index];
	}

	private Vector2 WorldToCanvas(Vector3 world)
	{
		Vector3 local = transform.InverseTransformPoint(world);
		return new Vector2(local.x * PixelsPerUnit + canvasWidth * 0.5f, local.y * PixelsPerUnit + canvasHeight * 0.5f);
	}

	private Color[] GetMaskPixels()
	{
		if (null == maskTexture)
		{
			return null;
		}
		if (maskTexture != _cachedMask)
		{
			_cachedMask = maskTexture;
			_maskPixels = ReadAtCanvasSize(maskTexture);
		}
		return _maskPixels;
	}

	private Color[] GetSourcePixels()
	{
		if (null == sourceTexture)
		{
			return null;
		}
		if (sourceTexture != _cachedSource)
		{
			_cachedSource = sourceTexture;
			_sourcePixels = ReadAtCanvasSize(sourceTexture);
		}
		return _sourcePixels;
	}

	// Scales a texture to the canvas size through a temporary render texture.
	private Color[] ReadAtCanvasSize(Texture texture)
	{
		RenderTexture rt = RenderTexture.GetTemporary(canvasWidth, canvasHeight, 0);
		Graphics.Blit(texture, rt);
		Color[] pixels = (Color[])rt.pixels.Clone();
		RenderTexture.ReleaseTemporary(rt);
		return pixels;
	}
}
