// Stand-in for UnityEngine.Physics: ray casts against the box, sphere and capsule colliders of active objects (nothing is simulated).
using System;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);

        // The nearest enabled collider in layerMask within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                if (c.IntersectRay(ray.origin, ray.direction, out float t, out Vector3 n) && t <= maxDistance && (hitInfo.m_Collider == null || t < hitInfo.distance))
                    hitInfo = new RaycastHit { m_Collider = c, point = ray.origin + ray.direction * t, normal = n, distance = t };
            }
            return hitInfo.m_Collider != null;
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
