// Stand-in for UnityEngine.SphereCollider: a sphere ray casts can hit.
using System;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        // As in Unity, the radius grows with the largest scale axis, so the shape stays a sphere.
        float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal) =>
            Physics.RaySphere(origin, direction, transform.TransformPoint(center), WorldRadius, out distance, out normal);

        internal override Vector3 NearestPoint(Vector3 p)
        {
            Vector3 c = transform.TransformPoint(center), d = p - c;
            float r = WorldRadius;
            return d.sqrMagnitude <= r * r ? p : c + d.normalized * r;
        }
    }
}
