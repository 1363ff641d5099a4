// Stand-in for UnityEngine.CapsuleCollider: a capsule ray casts can hit.
using System;

namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        // The axis: 0 = X, 1 = Y, 2 = Z.
        public int direction { get; set; } = 1;

        // The world segment between the end centres (from p0 along axis, 2 * half long) and the radius:
        // the radius scales with the larger cross axis, the height with the capsule's own axis.
        void Segment(out Vector3 p0, out Vector3 axis, out float half, out float r)
        {
            Vector3 s = transform.lossyScale;
            r = radius * Math.Max(Math.Abs(s[(direction + 1) % 3]), Math.Abs(s[(direction + 2) % 3]));
            half = Math.Max(0f, height * Math.Abs(s[direction]) * 0.5f - r);
            axis = Vector3.zero;
            axis[direction] = 1f;
            axis = transform.rotation * axis;
            p0 = transform.TransformPoint(center) - axis * half;
        }

        internal override Vector3 NearestPoint(Vector3 p)
        {
            Segment(out Vector3 p0, out Vector3 axis, out float half, out float r);
            Vector3 q = p0 + axis * Math.Max(0f, Math.Min(2f * half, Vector3.Dot(p - p0, axis))), d = p - q;
            return d.sqrMagnitude <= r * r ? p : q + d.normalized * r;
        }

        internal override bool IntersectRay(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            Segment(out Vector3 p0, out Vector3 axis, out float half, out float r);
            distance = float.PositiveInfinity;
            normal = Vector3.zero;

            // A ray that starts inside hits nothing.
            Vector3 oc = origin - p0;
            float od = Vector3.Dot(oc, axis);
            if ((origin - (p0 + axis * Math.Max(0f, Math.Min(2f * half, od)))).sqrMagnitude < r * r)
                return false;

            // The side: solve |(oc + dir t) x axis| = r, keeping hits between the two end centres.
            float dd = Vector3.Dot(dir, axis);
            float a = 1f - dd * dd, b = Vector3.Dot(oc, dir) - od * dd, k = oc.sqrMagnitude - od * od - r * r;
            float h = b * b - a * k;
            if (a > 1e-8f && h >= 0f)
            {
                float t = (-b - (float)Math.Sqrt(h)) / a, y = od + t * dd;
                if (t >= 0f && y >= 0f && y <= 2f * half)
                {
                    distance = t;
                    normal = (origin + dir * t - (p0 + axis * y)).normalized;
                }
            }
            // The two end caps.
            for (int i = 0; i < 2; i++)
                if (Physics.RaySphere(origin, dir, p0 + axis * (2f * half * i), r, out float t, out Vector3 n) && t < distance)
                {
                    distance = t;
                    normal = n;
                }
            return distance < float.PositiveInfinity;
        }
    }
}
