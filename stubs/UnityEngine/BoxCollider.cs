// Stand-in for UnityEngine.BoxCollider: a box ray casts can hit.
using System;

namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 NearestPoint(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p), half = size * 0.5f;
            for (int i = 0; i < 3; i++)
                l[i] = Mathf.Clamp(l[i], center[i] - Math.Abs(half[i]), center[i] + Math.Abs(half[i]));
            return transform.TransformPoint(l);
        }

        internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            // Slab test in the box's local space; the map is affine, so the local ray parameter is the world distance.
            Vector3 o = transform.InverseTransformPoint(origin);
            Vector3 d = transform.InverseTransformPoint(origin + direction) - o;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            Vector3 n = Vector3.zero;
            distance = 0f;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float half = Math.Abs(size[i]) * 0.5f, min = center[i] - half, max = center[i] + half;
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < min || o[i] > max)
                        return false;
                    continue;
                }
                float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    n = Vector3.zero;
                    n[i] = -Math.Sign(d[i]);
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0f)
                return false;
            distance = near;
            normal = (transform.TransformPoint(n) - transform.TransformPoint(Vector3.zero)).normalized;
            return true;
        }
    }
}
