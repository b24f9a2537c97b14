// Stand-in for Unity's physics: colliders, rigidbodies as stored flags, and ray/sphere queries against the colliders' world-space axis-aligned bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public struct LayerMask
    {
        int mask;

        public int value { get { return mask; } set { mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { mask = intVal }; }
    }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        /// <summary>
        /// No body ever moves in this stub: forces are dropped and gravity is only stored, while
        /// Unity's physics step applies them.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // World-space axis-aligned bounds: centre through the transform, extents by the absolute lossy scale.
        internal virtual void WorldBounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }

        /// <summary>
        /// Rotation does not change the extents here: a box is tested with its scaled half-size
        /// laid along the world axes, whereas Unity tests the rotated shape.
        /// </summary>
        internal void Box(Vector3 center, Vector3 halfSize, out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            Vector3 e = new Vector3(Math.Abs(halfSize.x * s.x), Math.Abs(halfSize.y * s.y), Math.Abs(halfSize.z * s.z));
            min = c - e;
            max = c + e;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void WorldBounds(out Vector3 min, out Vector3 max) { Box(center, size * 0.5f, out min, out max); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override void WorldBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 c = transform.TransformPoint(center);
            Vector3 e = new Vector3(r, r, r);
            min = c - e;
            max = c + e;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override void WorldBounds(out Vector3 min, out Vector3 max)
        {
            float along = Math.Max(height * 0.5f, radius);
            Vector3 half = new Vector3(direction == 0 ? along : radius, direction == 1 ? along : radius, direction == 2 ? along : radius);
            Box(center, half, out min, out max);
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return (object)collider == null ? null : collider.gameObject; } }
        public Transform transform { get { return (object)collider == null ? null : collider.transform; } }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return (object)m_Collider == null ? null : m_Collider.transform; } }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(origin, 0f, direction, maxDistance, layerMask, false), out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, 0f, direction, maxDistance, layerMask, false).ToArray();
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(origin, radius, direction, maxDistance, layerMask, false), out hitInfo);
        }

        // As in Unity, colliders the sphere already overlaps at the start are reported with distance 0 and point zero.
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, radius, direction, maxDistance, layerMask, true).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Candidates(layerMask))
            {
                Vector3 min, max;
                c.WorldBounds(out min, out max);
                Vector3 d = Closest(position, min, max) - position;
                if (d.sqrMagnitude <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        static IEnumerable<Collider> Candidates(int layerMask)
        {
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        // Sweeps a ray (radius 0) or a sphere along the direction; the hits come back nearest first.
        static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, bool reportStartOverlaps)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f) return hits;
            Vector3 dir = direction.normalized;
            Vector3 grow = new Vector3(radius, radius, radius);
            foreach (Collider c in Candidates(layerMask))
            {
                Vector3 min, max;
                c.WorldBounds(out min, out max);
                float enter, exit;
                if (!Slab(origin, dir, min - grow, max + grow, out enter, out exit) || exit < 0f) continue;
                if (enter < 0f)
                {
                    if (reportStartOverlaps) hits.Add(new RaycastHit { m_Collider = c, point = Vector3.zero, distance = 0f });
                    continue;
                }
                // Growing each box by the radius turns the sweep into a ray test, so distance is
                // how far the centre travels; near edges and corners the grown box reaches further
                // than Unity's rounded swept shape, so such hits come a little earlier than in
                // Unity.
                if (enter > maxDistance) continue;
                Vector3 at = origin + dir * enter;
                hits.Add(new RaycastHit { m_Collider = c, point = radius > 0f ? Closest(at, min, max) : at, distance = enter });
            }
            // Both the All queries come back sorted by distance here, while Unity gives no order
            // for them.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float enter, out float exit)
        {
            enter = float.NegativeInfinity;
            exit = float.PositiveInfinity;
            return Axis(o.x, d.x, min.x, max.x, ref enter, ref exit)
                && Axis(o.y, d.y, min.y, max.y, ref enter, ref exit)
                && Axis(o.z, d.z, min.z, max.z, ref enter, ref exit);
        }

        static bool Axis(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            if (t1 > enter) enter = t1;
            if (t2 < exit) exit = t2;
            return enter <= exit;
        }

        static Vector3 Closest(Vector3 p, Vector3 min, Vector3 max)
        {
            return new Vector3(Math.Min(Math.Max(p.x, min.x), max.x), Math.Min(Math.Max(p.y, min.y), max.y), Math.Min(Math.Max(p.z, min.z), max.z));
        }
    }
}
