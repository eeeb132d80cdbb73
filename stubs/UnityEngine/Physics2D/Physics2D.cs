// Stand-in for the Unity engine (UnityEngine): 2D physics queries at a point over the live colliders, RaycastHit2D and LayerMask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Queries at a world point. Result order, bottom first and topmost LAST: by the sortingOrder of a
    /// SpriteRenderer on the collider's object (0 without one), then farther (larger world z) before
    /// nearer, then creation order.
    /// </summary>
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<Collider2D>();
            foreach (Collider2D c in Collider2D.Live())
            {
                if (!c.Counts) continue;
                if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
                if (c.Contains(point)) hits.Add(c);
            }
            return hits
                .Select((c, i) => new { c, i })
                .OrderBy(h => SortingOrderOf(h.c))
                .ThenByDescending(h => h.c.transform.position.z)
                .ThenBy(h => h.i)
                .Select(h => h.c)
                .ToArray();
        }

        /// <summary>
        /// Only the cast that src makes: a zero direction (or zero distance) hits the colliders at origin,
        /// in OverlapPointAll's order. A moving ray is not supported.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            if ((direction.x != 0f || direction.y != 0f) && distance != 0f)
                throw new NotSupportedException("Physics2D.RaycastAll stand-in casts at a point only (zero direction or distance)");
            return OverlapPointAll(origin, layerMask).Select(c => new RaycastHit2D(c)).ToArray();
        }

        static int SortingOrderOf(Collider2D c)
        {
            SpriteRenderer sr = c.GetComponent<SpriteRenderer>();
            return sr != null ? sr.sortingOrder : 0;
        }
    }

    public struct RaycastHit2D
    {
        Collider2D _collider;

        internal RaycastHit2D(Collider2D collider)
        {
            _collider = collider;
        }

        /// <summary>null for default(RaycastHit2D), i.e. no hit.</summary>
        public Collider2D collider { get { return _collider; } }
    }

    /// <summary>A bit mask of layers (bit n = layer n). Built-in layer names only.</summary>
    public struct LayerMask
    {
        static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        int _mask;

        public static implicit operator int(LayerMask mask)
        {
            return mask._mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask._mask = intVal;
            return mask;
        }

        /// <summary>"Default" = 0, "TransparentFX" = 1, "Ignore Raycast" = 2, "Water" = 4, "UI" = 5; -1 for any other name.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(_names, layerName);
        }
    }
}
