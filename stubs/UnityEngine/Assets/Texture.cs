// Stand-in for the Unity engine (UnityEngine): textures with real pixels, render textures, Graphics.Blit and image encoding.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5,
        RGBA32 = 4,
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7,
    }

    public enum RenderTextureReadWrite
    {
        Default = 0,
        Linear = 1,
        sRGB = 2,
    }

    /// <summary>
    /// Base of all textures. Pixels live on the CPU, row by row from the bottom row up, as Unity
    /// numbers them: pixel (x, y) is at index y * width + x, and (0, 0) is the bottom left.
    /// </summary>
    public class Texture : Object
    {
        internal int _width;
        internal int _height;
        internal Color[] _data;

        internal Texture(int width, int height)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("Texture size must be positive: " + width + "x" + height);
            _width = width;
            _height = height;
            _data = new Color[width * height];
        }

        public int width { get { return _width; } }
        public int height { get { return _height; } }

        internal void Resize(int width, int height)
        {
            _width = width;
            _height = height;
            _data = new Color[width * height];
        }

        /// <summary>Bilinear sample at pixel coordinates (pixel centres at +0.5), clamped at the edges.</summary>
        internal Color Sample(float px, float py)
        {
            float fx = px - 0.5f;
            float fy = py - 0.5f;
            int x0 = (int)Math.Floor(fx);
            int y0 = (int)Math.Floor(fy);
            float tx = fx - x0;
            float ty = fy - y0;
            Color c00 = At(x0, y0), c10 = At(x0 + 1, y0), c01 = At(x0, y0 + 1), c11 = At(x0 + 1, y0 + 1);
            return Mix(Mix(c00, c10, tx), Mix(c01, c11, tx), ty);
        }

        internal Color At(int x, int y)
        {
            x = Math.Min(Math.Max(x, 0), _width - 1);
            y = Math.Min(Math.Max(y, 0), _height - 1);
            return _data[y * _width + x];
        }

        static Color Mix(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    /// <summary>A texture whose pixels the code reads and writes. New textures start transparent black.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height)
        {
        }

        /// <summary>Missing art: an opaque white 100x100 texture named after its resource path.</summary>
        internal static Texture2D Placeholder(string path)
        {
            var texture = new Texture2D(100, 100);
            for (int i = 0; i < texture._data.Length; i++) texture._data[i] = new Color(1f, 1f, 1f, 1f);
            texture.name = path;
            return texture;
        }

        /// <summary>A copy of all pixels, bottom row first.</summary>
        public Color[] GetPixels()
        {
            return (Color[])_data.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != _data.Length)
                throw new ArgumentException("SetPixels needs " + _data.Length + " colors for a " + _width + "x" + _height + " texture");
            Array.Copy(colors, _data, _data.Length);
        }

        /// <summary>
        /// Copies the source rectangle of RenderTexture.active (bottom-left origin) into this texture at
        /// (destX, destY). Parts outside either texture are skipped. With no active render texture the
        /// screen is read, and nothing draws on the screen, so transparent black is written.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            int sx = (int)source.x;
            int sy = (int)source.y;
            int w = (int)source.width;
            int h = (int)source.height;
            for (int y = 0; y < h; y++)
            {
                int ty = destY + y;
                if (ty < 0 || ty >= _height) continue;
                for (int x = 0; x < w; x++)
                {
                    int tx = destX + x;
                    if (tx < 0 || tx >= _width) continue;
                    Color c = new Color(0f, 0f, 0f, 0f);
                    if (from != null)
                    {
                        int fx = sx + x;
                        int fy = sy + y;
                        if (fx < 0 || fy < 0 || fx >= from._width || fy >= from._height) continue;
                        c = from._data[fy * from._width + fx];
                    }
                    _data[ty * _width + tx] = c;
                }
            }
        }

        /// <summary>Uploads to the GPU in Unity; here the pixels are already where everything reads them.</summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            using (var stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(ToBytes(), _width, _height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        public byte[] EncodeToJPG(int quality)
        {
            using (var stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WriteJpg(ToBytes(), _width, _height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality);
                return stream.ToArray();
            }
        }

        /// <summary>Decodes PNG or JPEG bytes into this texture, which takes the image's size. False if the bytes are no image.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            StbImageSharp.ImageResult image;
            try
            {
                image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            if (image == null || image.Width <= 0 || image.Height <= 0) return false;
            Resize(image.Width, image.Height);
            for (int y = 0; y < _height; y++)
            {
                // stb rows run top-down; Unity's run bottom-up.
                int row = (_height - 1 - y) * _width * 4;
                for (int x = 0; x < _width; x++)
                {
                    int i = row + x * 4;
                    _data[y * _width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
                }
            }
            return true;
        }

        /// <summary>RGBA bytes, top row first, as stb writes them.</summary>
        byte[] ToBytes()
        {
            var bytes = new byte[_width * _height * 4];
            for (int y = 0; y < _height; y++)
            {
                int row = (_height - 1 - y) * _width * 4;
                for (int x = 0; x < _width; x++)
                {
                    Color c = _data[y * _width + x];
                    int i = row + x * 4;
                    bytes[i] = ToByte(c.r);
                    bytes[i + 1] = ToByte(c.g);
                    bytes[i + 2] = ToByte(c.b);
                    bytes[i + 3] = ToByte(c.a);
                }
            }
            return bytes;
        }

        static byte ToByte(float v)
        {
            return (byte)Math.Round(Math.Min(Math.Max(v, 0f), 1f) * 255f);
        }
    }

    /// <summary>
    /// A render target. Nothing renders here, so its pixels change only through Graphics.Blit and through
    /// stand-ins that paint (the painter). Host-facing: <see cref="pixels"/> is the live pixel array.
    /// </summary>
    public class RenderTexture : Texture
    {
        static RenderTexture _active;
        static readonly List<RenderTexture> _freeTemporaries = new List<RenderTexture>();

        static RenderTexture()
        {
            EngineHost.OnReset += () =>
            {
                _active = null;
                _freeTemporaries.Clear();
            };
        }

        int _depth;
        RenderTextureFormat _format;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : base(width, height)
        {
            _depth = depth;
            _format = format;
        }

        /// <summary>The texture ReadPixels reads from; null means the screen.</summary>
        public static RenderTexture active
        {
            get { return _active; }
            set { _active = value; }
        }

        /// <summary>
        /// Not Unity API: the live pixels (width * height, bottom row first, index y * width + x) for the
        /// stand-ins that paint into a render texture. Setting copies a same-length array into them.
        /// </summary>
        public Color[] pixels
        {
            get { return _data; }
            set
            {
                if (value == null || value.Length != _data.Length)
                    throw new ArgumentException("pixels needs " + _data.Length + " colors for a " + _width + "x" + _height + " render texture");
                Array.Copy(value, _data, _data.Length);
            }
        }

        /// <summary>A pooled render texture; a released one of the same size and format is reused (its contents are left as they were).</summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            for (int i = 0; i < _freeTemporaries.Count; i++)
            {
                RenderTexture free = _freeTemporaries[i];
                if (free == null)
                {
                    _freeTemporaries.RemoveAt(i--);
                    continue;
                }
                if (free._width == width && free._height == height && free._depth == depthBuffer && free._format == format)
                {
                    _freeTemporaries.RemoveAt(i);
                    return free;
                }
            }
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default, RenderTextureReadWrite.Default);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !_freeTemporaries.Contains(temp)) _freeTemporaries.Add(temp);
        }
    }

    public static class Graphics
    {
        /// <summary>Copies source into dest, scaled bilinearly to dest's size. A null dest is the screen, where nothing shows.</summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (dest == null) return;
            float sx = (float)source._width / dest._width;
            float sy = (float)source._height / dest._height;
            var result = new Color[dest._data.Length];
            for (int y = 0; y < dest._height; y++)
                for (int x = 0; x < dest._width; x++)
                    result[y * dest._width + x] = source.Sample((x + 0.5f) * sx, (y + 0.5f) * sy);
            Array.Copy(result, dest._data, result.Length);
        }
    }
}
