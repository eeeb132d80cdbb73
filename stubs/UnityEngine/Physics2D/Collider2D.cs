// Stand-in for the Unity engine (UnityEngine): 2D colliders (box, circle, polygon) as shapes in their object's local space.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A 2D shape in the object's local space (moved by its Transform). Counts for queries only while
    /// not destroyed, enabled and its object activeInHierarchy. Every collider made is kept in a registry
    /// in creation order, emptied on EngineHost.Reset.
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        static readonly List<Collider2D> _all = new List<Collider2D>();

        static Collider2D()
        {
            EngineHost.OnReset += () => _all.Clear();
        }

        [SerializeField] Vector2 _offset;

        protected Collider2D()
        {
            _all.Add(this);
        }

        /// <summary>The live colliders in creation order (destroyed ones are dropped from the registry).</summary>
        internal static List<Collider2D> Live()
        {
            _all.RemoveAll(c => c == null);
            return new List<Collider2D>(_all);
        }

        /// <summary>Enabled, on an active object and not destroyed.</summary>
        internal bool Counts { get { return this != null && isActiveAndEnabled; } }

        /// <summary>Centre of the shape in local space.</summary>
        public Vector2 offset { get { return _offset; } set { _offset = value; } }

        internal abstract bool Contains(Vector2 worldPoint);

        /// <summary>Takes the sprite's shape, as Unity does when the collider is added beside a SpriteRenderer.</summary>
        internal abstract void FitTo(Sprite sprite);

        internal override void OnCreated()
        {
            base.OnCreated();
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (sr != null && sr.sprite != null) FitTo(sr.sprite);
        }

        /// <summary>The world point in this object's local plane.</summary>
        protected Vector2 ToLocal(Vector2 worldPoint)
        {
            Vector3 p = transform.InverseTransformPoint(new Vector3(worldPoint.x, worldPoint.y, transform.position.z));
            return new Vector2(p.x, p.y);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 _size = new Vector2(1f, 1f);

        public Vector2 size { get { return _size; } set { _size = value; } }

        internal override bool Contains(Vector2 worldPoint)
        {
            Vector2 p = ToLocal(worldPoint);
            return Math.Abs(p.x - offset.x) <= Math.Abs(_size.x) * 0.5f && Math.Abs(p.y - offset.y) <= Math.Abs(_size.y) * 0.5f;
        }

        internal override void FitTo(Sprite sprite)
        {
            Bounds b = sprite.bounds;
            _size = new Vector2(b.size.x, b.size.y);
            offset = new Vector2(b.center.x, b.center.y);
        }
    }

    /// <summary>A circle; under a non-uniform scale it stays round with the larger of the x and y scales.</summary>
    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float _radius = 0.5f;

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return _radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }

        Vector2 WorldCenter()
        {
            Vector3 c = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
            return new Vector2(c.x, c.y);
        }

        internal override bool Contains(Vector2 worldPoint)
        {
            Vector2 c = WorldCenter();
            float dx = worldPoint.x - c.x, dy = worldPoint.y - c.y;
            float r = WorldRadius();
            return dx * dx + dy * dy <= r * r;
        }

        internal override void FitTo(Sprite sprite)
        {
            Bounds b = sprite.bounds;
            _radius = Math.Max(b.extents.x, b.extents.y);
            offset = new Vector2(b.center.x, b.center.y);
        }
    }

    /// <summary>One closed outline (a single path); a point is inside by the even-odd rule.</summary>
    public class PolygonCollider2D : Collider2D
    {
        [SerializeField] Vector2[] _points = Pentagon();

        internal override bool Contains(Vector2 worldPoint)
        {
            Vector2 p = ToLocal(worldPoint);
            float px = p.x - offset.x, py = p.y - offset.y;
            bool inside = false;
            for (int i = 0, j = _points.Length - 1; i < _points.Length; j = i++)
            {
                Vector2 a = _points[i], b = _points[j];
                if ((a.y > py) != (b.y > py) && px < (b.x - a.x) * (py - a.y) / (b.y - a.y) + a.x)
                    inside = !inside;
            }
            return inside;
        }

        /// <summary>The four corners of the sprite's rectangle (the art is blank, so no outline is traced from alpha).</summary>
        internal override void FitTo(Sprite sprite)
        {
            Bounds b = sprite.bounds;
            Vector3 lo = b.min, hi = b.max;
            _points = new[] { new Vector2(lo.x, lo.y), new Vector2(hi.x, lo.y), new Vector2(hi.x, hi.y), new Vector2(lo.x, hi.y) };
            offset = Vector2.zero;
        }

        /// <summary>The shape of a polygon collider added without a sprite: a pentagon of radius 0.5 (Unity also starts from a pentagon).</summary>
        static Vector2[] Pentagon()
        {
            var result = new Vector2[5];
            for (int i = 0; i < 5; i++)
            {
                double angle = Math.PI / 2 + i * 2 * Math.PI / 5;
                result[i] = new Vector2((float)(0.5 * Math.Cos(angle)), (float)(0.5 * Math.Sin(angle)));
            }
            return result;
        }
    }
}
