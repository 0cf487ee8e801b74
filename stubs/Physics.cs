// Stand-in for Unity (not the engine): plain physics. Colliders are axis-aligned boxes and spheres in world
// space, scaled by the transform and never rotated; bodies fall, move and are pushed out of static colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        internal bool IsLive => !destroyed && !go.isAsset && go.activeInHierarchy;

        internal Vector3 WorldCenter(Vector3 center) => transform.position + Vector3.Scale(transform.lossyScale, center);

        /// <summary>Grows the shape by r and returns the distance along the ray to it, with its normal.</summary>
        internal virtual bool Cast(Vector3 origin, Vector3 dir, float r, out float distance, out Vector3 normal)
        {
            distance = 0f; normal = Vector3.zero;
            return false;
        }

        internal virtual Vector3 Closest(Vector3 p) => p;
        internal virtual float Radius => 0f;
        internal virtual (Vector3 min, Vector3 max) Bounds => (Vector3.zero, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 Min => WorldCenter(center) - Half;
        internal Vector3 Max => WorldCenter(center) + Half;
        internal override (Vector3 min, Vector3 max) Bounds => (Min, Max);
        Vector3 Half
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
                return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            }
        }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 min = Min, max = Max;
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, float r, out float distance, out Vector3 normal)
        {
            Vector3 min = Min - Vector3.one * r, max = Max + Vector3.one * r;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                if (origin[i] <= min[i] || origin[i] >= max[i]) inside = false;
                if (Mathf.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) { distance = 0f; normal = Vector3.zero; return false; }
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > enter) { enter = t1; axis = i; }
                exit = Math.Min(exit, t2);
            }
            normal = Vector3.zero;
            distance = enter;
            if (inside || axis < 0 || enter > exit || enter < 0f) return false;
            normal[axis] = dir[axis] > 0 ? -1f : 1f;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Mathf.Abs(s.x), Math.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        internal override (Vector3 min, Vector3 max) Bounds =>
            (WorldCenter(center) - Vector3.one * Radius, WorldCenter(center) + Vector3.one * Radius);

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = WorldCenter(center), d = p - c;
            return d.magnitude <= Radius ? p : c + d.normalized * Radius;
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, float r, out float distance, out Vector3 normal)
        {
            Vector3 c = WorldCenter(center), m = origin - c;
            float R = Radius + r, b = Vector3.Dot(m, dir), k = Vector3.Dot(m, m) - R * R;
            float disc = b * b - k;
            distance = -b - MathF.Sqrt(Math.Max(disc, 0f));
            normal = (origin + dir * distance - c).normalized;
            return k > 0f && disc >= 0f && distance >= 0f;
        }
    }

    public enum RigidbodyInterpolation { None, Interpolate }
    public enum CollisionDetectionMode { Discrete, ContinuousDynamic }
    public enum ForceMode { Acceleration, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;
        internal Vector3? pendingMove;

        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Velocity changes at once here, and on kinematic bodies too; in Unity a force changes
            // velocity only in the next physics step, and a kinematic body ignores it.
            velocity += mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
        }

        /// <summary>Takes effect in the next physics step.</summary>
        public void MovePosition(Vector3 target) => pendingMove = target;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        const int AllLayers = -1;
        static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> Colliders() => Object.FindObjectsOfType<Collider>();

        static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            Vector3 dir = direction.normalized;
            hit = default;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (!c.Cast(origin, dir, radius, out float d, out Vector3 n) || d > best) continue;
                best = d;
                found = true;
                hit = new RaycastHit { point = origin + dir * d - n * radius, normal = n, distance = d, collider = c };
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) =>
            Cast(ray.origin, 0f, ray.direction, out hit, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) =>
            Cast(origin, 0f, direction, out hit, maxDistance, AllLayers);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Cast(origin, 0f, direction, out _, maxDistance, layerMask);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) =>
            Cast(origin, radius, direction, out hit, maxDistance, layerMask);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => Colliders()
            .Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (c.Closest(position) - position).magnitude <= radius)
            .ToArray();

        static bool Overlaps(Collider a, Collider b)
        {
            if (a is BoxCollider ba && b is BoxCollider bb)
            {
                Vector3 amin = ba.Min, amax = ba.Max, bmin = bb.Min, bmax = bb.Max;
                for (int i = 0; i < 3; i++)
                    if (amin[i] >= bmax[i] || bmin[i] >= amax[i]) return false;
                return true;
            }
            if (a is BoxCollider) (a, b) = (b, a);
            Vector3 center = ((SphereCollider)a).WorldCenter(((SphereCollider)a).center);
            return (b.Closest(center) - center).magnitude < a.Radius;
        }

        /// <summary>How far, and along which normal, body must move to leave other.</summary>
        static bool Penetration(Collider body, Collider other, out Vector3 normal, out float depth)
        {
            normal = Vector3.zero; depth = 0f;
            if (!Overlaps(body, other)) return false;
            if (body is SphereCollider s && other is SphereCollider)
            {
                Vector3 c = s.WorldCenter(s.center), oc = ((SphereCollider)other).WorldCenter(((SphereCollider)other).center);
                normal = (c - oc).normalized;
                depth = s.Radius + other.Radius - (c - oc).magnitude;
                return true;
            }
            if (body is SphereCollider sphere && other is BoxCollider box)
            {
                Vector3 c = sphere.WorldCenter(sphere.center), closest = box.Closest(c), d = c - closest;
                if (d.magnitude > 1e-6f)
                {
                    normal = d.normalized;
                    depth = sphere.Radius - d.magnitude;
                    return true;
                }
            }
            // Box against box, or a centre inside a box: the axis of least overlap.
            var (amin, amax) = body.Bounds;
            var (bmin, bmax) = other.Bounds;
            depth = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float up = bmax[i] - amin[i], down = amax[i] - bmin[i];
                if (up < depth) { depth = up; normal = Vector3.zero; normal[i] = 1f; }
                if (down < depth) { depth = down; normal = Vector3.zero; normal[i] = -1f; }
            }
            return true;
        }

        internal static void Step()
        {
            List<Collider> colliders = Colliders().ToList();
            var bodies = new HashSet<GameObject>(colliders.Select(c => c.gameObject).Where(g => g.GetComponent<Rigidbody>() != null));
            List<Collider> statics = colliders.Where(c => !c.isTrigger && !bodies.Contains(c.gameObject)).ToList();

            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!rb.isKinematic && rb.useGravity) rb.velocity += gravity * Time.fixedDeltaTime;
                if (rb.pendingMove.HasValue) rb.position = rb.pendingMove.Value;
                else if (!rb.isKinematic) rb.position += rb.velocity * Time.fixedDeltaTime;
                rb.pendingMove = null;
                if (rb.isKinematic) continue;
                // Bodies are pushed out of static colliders only, never out of each other, unlike
                // Unity, where rigidbodies also collide with one another.
                foreach (Collider own in rb.gameObject.components.OfType<Collider>().Where(c => !c.isTrigger))
                    // The deepest overlap first, so the edges of neighbouring tiles do not push sideways.
                    foreach (Collider other in statics.Select(c => (c, depth: Penetration(own, c, out _, out float d) ? d : -1f))
                                 .Where(p => p.depth >= 0f).OrderByDescending(p => p.depth).Select(p => p.c).ToList())
                    {
                        if (!Penetration(own, other, out Vector3 n, out float depth)) continue;
                        rb.position += n * depth;
                        float into = Vector3.Dot(rb.velocity, n);
                        if (into < 0f) rb.velocity -= n * into;
                    }
            }

            // Trigger messages for pairs that start or stop overlapping.
            var now = new HashSet<(Collider, Collider)>();
            List<Collider> awake = colliders.Where(c => c.awoken).ToList();
            // Trigger pairs need no Rigidbody here, unlike Unity, which sends trigger messages
            // only when at least one collider of the pair has a Rigidbody.
            foreach (Collider trigger in awake.Where(c => c.isTrigger))
                foreach (Collider other in awake)
                    if (other.gameObject != trigger.gameObject && Overlaps(trigger, other))
                        now.Add(trigger.id < other.id ? (trigger, other) : (other, trigger));
            // Only Enter and Exit are sent; Unity also sends OnTriggerStay in each physics step
            // while a pair overlaps.
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                UnityHost.SendToObject(a.gameObject, "OnTriggerEnter", b);
                UnityHost.SendToObject(b.gameObject, "OnTriggerEnter", a);
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
            {
                if (!a.IsLive || !b.IsLive) continue;
                UnityHost.SendToObject(a.gameObject, "OnTriggerExit", b);
                UnityHost.SendToObject(b.gameObject, "OnTriggerExit", a);
            }
            touching = now;
        }

        internal static void Reset() => touching.Clear();
    }
}
