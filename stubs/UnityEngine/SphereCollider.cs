// Stand-in for UnityEngine.SphereCollider: a sphere ray casts can hit.
using System;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            // As in Unity, the radius grows with the largest scale axis, so the shape stays a sphere.
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return Physics.RaySphere(origin, direction, transform.TransformPoint(center), r, out distance, out normal);
        }
    }
}
