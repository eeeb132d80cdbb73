// Stand-in for the Unity engine (UnityEngine): the axis-aligned Bounds box of sprites, renderers and colliders.
namespace UnityEngine
{
    public struct Bounds
    {
        Vector3 _center;
        Vector3 _extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            _center = center;
            _extents = size * 0.5f;
        }

        public Vector3 center { get { return _center; } set { _center = value; } }
        public Vector3 size { get { return _extents * 2f; } set { _extents = value * 0.5f; } }
        public Vector3 extents { get { return _extents; } set { _extents = value; } }
        public Vector3 min { get { return _center - _extents; } }
        public Vector3 max { get { return _center + _extents; } }

        public bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        /// <summary>The smallest box holding all the points (none: an empty box at the origin).</summary>
        internal static Bounds FromPoints(Vector3[] points)
        {
            if (points == null || points.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
            Vector3 lo = points[0], hi = points[0];
            foreach (Vector3 p in points)
            {
                lo = new Vector3(System.Math.Min(lo.x, p.x), System.Math.Min(lo.y, p.y), System.Math.Min(lo.z, p.z));
                hi = new Vector3(System.Math.Max(hi.x, p.x), System.Math.Max(hi.y, p.y), System.Math.Max(hi.z, p.z));
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        public override string ToString()
        {
            return "Center: " + _center + ", Extents: " + _extents;
        }
    }
}
