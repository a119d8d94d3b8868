// Stand-in for the Unity engine: 2D box colliders, bodies, raycasts and layer masks.
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal abstract Vector2 halfSize { get; }

        internal bool Holds(Vector2 p)
        {
            Vector2 c = transform.position;
            return Math.Abs(p.x - c.x) < halfSize.x && Math.Abs(p.y - c.y) < halfSize.y;
        }

        /// <summary>
        /// Strict overlap: boxes that only touch at an edge don't count.
        /// </summary>
        internal bool Overlaps(Collider2D other)
        {
            Vector2 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) < halfSize.x + other.halfSize.x && Math.Abs(a.y - b.y) < halfSize.y + other.halfSize.y;
        }

        /// <summary>
        /// Distance along the ray to this box: 0 when it holds the origin, infinity on a miss.
        /// </summary>
        internal float Hit(Vector2 origin, Vector2 direction)
        {
            if (Holds(origin)) return 0f;
            if (direction == Vector2.zero) return float.PositiveInfinity;
            Vector2 c = transform.position;
            float near = 0f, far = float.PositiveInfinity;
            if (!Slab(origin.x, direction.x, c.x, halfSize.x, ref near, ref far) || !Slab(origin.y, direction.y, c.y, halfSize.y, ref near, ref far)) return float.PositiveInfinity;
            return near < far ? near : float.PositiveInfinity;
        }

        static bool Slab(float origin, float direction, float centre, float half, ref float near, ref float far)
        {
            if (direction == 0f) return Math.Abs(origin - centre) < half;
            float t1 = (centre - half - origin) / direction, t2 = (centre + half - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 halfSize => new Vector2(size.x * transform.lossyScale.x / 2f, size.y * transform.lossyScale.y / 2f);
    }

    /// <summary>
    /// A marker: trigger contacts are checked for colliders on objects that have one.
    /// </summary>
    public class Rigidbody2D : Component
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider?.transform;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest enabled collider on an active object of the mask's layers that the ray
        /// reaches within distance, triggers included; a zero direction tests the origin point.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = default;
            float nearest = float.PositiveInfinity;
            foreach (Collider2D c in Engine.Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.Hit(origin, direction);
                if (t <= distance && t < nearest)
                {
                    nearest = t;
                    best.collider = c;
                }
            }
            return best;
        }
    }
}
