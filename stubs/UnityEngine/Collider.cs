// Stand-in for UnityEngine.Collider: the base of the shapes that Physics ray casts and overlaps test (nothing is simulated).
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        // The box around the shape: along each world axis, the shape's points nearest to points far out.
        public Bounds bounds
        {
            get
            {
                const float far = 1e6f;
                Vector3 c = transform.position, min = Vector3.zero, max = Vector3.zero;
                for (int axis = 0; axis < 3; axis++)
                {
                    Vector3 d = Vector3.zero;
                    d[axis] = far;
                    min[axis] = NearestPoint(c - d)[axis];
                    max[axis] = NearestPoint(c + d)[axis];
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        // Distance along a unit-length ray to where it enters the shape; false on a miss or when the ray starts inside.
        internal abstract bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal);

        // The point of the shape nearest to p (p itself when inside).
        internal abstract Vector3 NearestPoint(Vector3 p);

        // Whether the shape touches the box: projecting back and forth between two convex shapes
        // closes in on a shared point when they meet.
        internal bool OverlapsBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            Quaternion inverse = Quaternion.Inverse(orientation);
            Vector3 x = center;
            for (int i = 0; i < 64; i++)
            {
                Vector3 y = NearestPoint(x), l = inverse * (y - center);
                x = center + orientation * new Vector3(Mathf.Clamp(l.x, -halfExtents.x, halfExtents.x), Mathf.Clamp(l.y, -halfExtents.y, halfExtents.y), Mathf.Clamp(l.z, -halfExtents.z, halfExtents.z));
                if ((x - y).sqrMagnitude < 1e-8f)
                    return true;
            }
            return false;
        }
    }
}
