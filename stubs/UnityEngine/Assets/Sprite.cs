// Stand-in for the Unity engine (UnityEngine): Sprite, a rectangle of a texture with a pivot and a pixels-per-unit scale.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Texture2D _texture;
        Rect _rect;
        Vector2 _pivot;
        float _pixelsPerUnit;

        Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            _texture = texture;
            _rect = rect;
            _pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            _pixelsPerUnit = pixelsPerUnit;
        }

        /// <summary>pivot is normalised (0..1 over the rect); the sprite keeps it in pixels, as Unity's pivot property gives it.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude)
        {
            if (texture == null) throw new System.ArgumentNullException("texture");
            if (rect.x < 0 || rect.y < 0 || rect.width <= 0 || rect.height <= 0
                || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
                throw new System.ArgumentException("Sprite rect " + rect + " lies outside the " + texture.width + "x" + texture.height + " texture");
            return new Sprite(texture, rect, pivot, pixelsPerUnit);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, 0);
        }

        /// <summary>Missing art: the whole placeholder texture (white 100x100), pivot in the centre, 100 pixels per unit.</summary>
        internal static Sprite Placeholder(string path)
        {
            Texture2D texture = Texture2D.Placeholder(path);
            Sprite sprite = new Sprite(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
            sprite.name = path;
            return sprite;
        }

        public Texture2D texture { get { return _texture; } }
        public Rect rect { get { return _rect; } }

        /// <summary>Local-space box in world units around the pivot (depth 0.2, as Unity gives sprites).</summary>
        public Bounds bounds
        {
            get
            {
                float w = _rect.width / _pixelsPerUnit;
                float h = _rect.height / _pixelsPerUnit;
                Vector3 center = new Vector3((_rect.width * 0.5f - _pivot.x) / _pixelsPerUnit, (_rect.height * 0.5f - _pivot.y) / _pixelsPerUnit, 0f);
                return new Bounds(center, new Vector3(w, h, 0.2f));
            }
        }
    }
}
