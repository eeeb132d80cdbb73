// Stand-in for the Unity engine (UnityEngine): Renderer and SpriteRenderer, kept as state (nothing is drawn).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool _enabled = true;
        [SerializeField] Material _sharedMaterial;
        [SerializeField] int _sortingOrder;
        // The material the getter made for this renderer alone; a clone must make its own again.
        [NonSerialized] Material _instance;

        /// <summary>Unity's Renderer has its own enabled (it is no Behaviour): a hidden renderer.</summary>
        public bool enabled { get { return _enabled; } set { _enabled = value; } }

        public Material sharedMaterial
        {
            get { return _sharedMaterial; }
            set
            {
                _sharedMaterial = value;
                _instance = null;
            }
        }

        /// <summary>
        /// This renderer's own material: on the first get the shared one is copied (named "... (Instance)")
        /// and used from then on, as Unity does. Setting assigns the given material, which the next get
        /// copies again.
        /// </summary>
        public Material material
        {
            get
            {
                if (_sharedMaterial == null) return null;
                if (_instance == null)
                {
                    var copy = new Material(_sharedMaterial);
                    copy.name = _sharedMaterial.name + " (Instance)";
                    _sharedMaterial = copy;
                    _instance = copy;
                }
                return _instance;
            }
            set { sharedMaterial = value; }
        }

        public int sortingOrder { get { return _sortingOrder; } set { _sortingOrder = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        static Material _spritesDefault;

        static SpriteRenderer()
        {
            EngineHost.OnReset += () => _spritesDefault = null;
        }

        [SerializeField] Sprite _sprite;
        [SerializeField] Color _color = new Color(1f, 1f, 1f, 1f);
        [SerializeField] Vector2 _size = new Vector2(1f, 1f);

        /// <summary>A new sprite renderer draws with the shared "Sprites-Default" material, as in Unity.</summary>
        public SpriteRenderer()
        {
            if (_spritesDefault == null)
            {
                _spritesDefault = new Material(Shader.Find("Sprites/Default"));
                _spritesDefault.name = "Sprites-Default";
            }
            sharedMaterial = _spritesDefault;
        }

        /// <summary>Setting a sprite also sets size to the sprite's size in units (simple draw mode).</summary>
        public Sprite sprite
        {
            get { return _sprite; }
            set
            {
                _sprite = value;
                if (value != null)
                {
                    Vector3 s = value.bounds.size;
                    _size = new Vector2(s.x, s.y);
                }
            }
        }

        public Color color { get { return _color; } set { _color = value; } }
        public Vector2 size { get { return _size; } set { _size = value; } }
    }
}
