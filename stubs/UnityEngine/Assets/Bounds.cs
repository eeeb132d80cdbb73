// Stand-in for the Unity engine (UnityEngine): the axis-aligned Bounds box of a sprite.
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

        public override string ToString()
        {
            return "Center: " + _center + ", Extents: " + _extents;
        }
    }
}
