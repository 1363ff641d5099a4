// Stand-in for UnityEngine.Physics: ray casts and box overlaps against the box, sphere and capsule
// colliders of active objects (nothing is simulated; the simulation mode is only kept).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public enum SimulationMode { FixedUpdate, Update, Script }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static SimulationMode simulationMode { get; set; } = SimulationMode.FixedUpdate;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);

        // The nearest enabled collider in layerMask within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            foreach (RaycastHit hit in Hits(ray, maxDistance, layerMask))
                if (hitInfo.m_Collider == null || hit.distance < hitInfo.distance)
                    hitInfo = hit;
            return hitInfo.m_Collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

        // The nearest hit on the segment from start to end.
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) =>
            Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, layerMask);

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) =>
            Hits(new Ray(origin, direction), maxDistance, DefaultRaycastLayers).ToArray();

        // Hits in the order the colliders were made, as many as the buffer holds.
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Hits(ray, maxDistance, layerMask);
            int n = Math.Min(hits.Count, results.Length);
            hits.CopyTo(0, results, 0, n);
            return n;
        }

        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask) =>
            RaycastNonAlloc(new Ray(origin, direction), results, maxDistance, layerMask);

        // A sphere or a box moved along the ray: each collider it touches, where it first does (the
        // shape is stepped along the ray by its smallest half size, over at most 10000 units).
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Sweep(ray, maxDistance, layerMask, radius, (c, p) => (c.NearestPoint(p) - p).sqrMagnitude <= radius * radius);

        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layerMask) =>
            Sweep(new Ray(center, direction), maxDistance, layerMask, Math.Min(halfExtents.x, Math.Min(halfExtents.y, halfExtents.z)), (c, p) => c.OverlapsBox(p, halfExtents, orientation));

        static RaycastHit[] Sweep(Ray ray, float maxDistance, int layerMask, float size, Func<Collider, Vector3, bool> touches)
        {
            float length = Math.Min(maxDistance, 10000f), step = Math.Max(Math.Max(size, 0.01f), length / 20000f);
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!Accepts(c, layerMask))
                    continue;
                for (float t = 0f; t <= length; t += step)
                {
                    Vector3 p = ray.origin + ray.direction * t;
                    if (!touches(c, p))
                        continue;
                    Vector3 point = c.NearestPoint(p);
                    hits.Add(new RaycastHit { m_Collider = c, point = point, normal = (p - point).normalized, distance = t });
                    break;
                }
            }
            return hits.ToArray();
        }

        // Colliders in layerMask that touch the box, as many as the buffer holds (no collider here is a trigger).
        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            int n = 0;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (n < results.Length && Accepts(c, layerMask) && c.OverlapsBox(center, halfExtents, orientation))
                    results[n++] = c;
            return n;
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask)
        {
            int n = 0;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (n < results.Length && Accepts(c, layerMask) && (c.NearestPoint(position) - position).sqrMagnitude <= radius * radius)
                    results[n++] = c;
            return n;
        }

        static bool Accepts(Collider c, int layerMask) => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0;

        static List<RaycastHit> Hits(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (Accepts(c, layerMask) && c.IntersectRay(ray.origin, ray.direction, out float t, out Vector3 n) && t <= maxDistance)
                    hits.Add(new RaycastHit { m_Collider = c, point = ray.origin + ray.direction * t, normal = n, distance = t });
            return hits;
        }

        // A unit-length ray against a sphere; false on a miss or when the ray starts inside.
        internal static bool RaySphere(Vector3 origin, Vector3 direction, Vector3 center, float radius, out float distance, out Vector3 normal)
        {
            Vector3 oc = origin - center;
            float b = Vector3.Dot(oc, direction), h = b * b - (oc.sqrMagnitude - radius * radius);
            distance = h < 0f ? -1f : -b - (float)Math.Sqrt(h);
            normal = distance < 0f ? Vector3.zero : (origin + direction * distance - center).normalized;
            return distance >= 0f;
        }
    }
}
